/*
 * Holds references to one level tile's label, photo, stars and lock. SetLock switches the lock
 * between its locked look and its enter look.
 */
using Assets.Scripts.GUI.MainMenu;
using UnityEngine;

public class NGUILevel : MonoBehaviour
{
    public UILabel LevelNameLabel;
    public UISprite FramePhoto;
    public UISprite FramePhotoMask;
    public MenuStars StarsBackground;
    public MenuStars Stars;
    public MenuLock Lock;

    internal void Awake()
    {
        
    }

    public void SetLock(bool locked)
    {
        if (locked)
        {
            Lock.SetToLock();
        }
        else
        {
            Lock.SetToEnter();
        }
    }
}
