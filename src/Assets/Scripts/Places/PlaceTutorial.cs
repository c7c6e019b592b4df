/*
 * A tutorial object linked to a level, shown and hidden by activating its GameObject and ordered
 * by GameObject name.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Places
{
    public class PlaceTutorial : MonoBehaviour, IComparable<PlaceTutorial>, ITutorial
    {
        public Level Level;
        public bool IgnoreInEpMenu;

        public int CompareTo(PlaceTutorial other)
        {
            return name.CompareTo(other.name);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
