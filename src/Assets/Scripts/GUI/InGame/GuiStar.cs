/*
 * A star widget that finds its active sprite, particle system and passive sprite among its
 * children at Awake, and records the active sprite's local scale, position and rotation as its
 * rest pose. ShowStar restores that pose and then scales the sprite in from three times its size
 * over 0.1 seconds. When the tween completes, iTween calls EffectsAfterStarIsShown on this object,
 * which plays the particles, raises StarDropped and schedules WaitForEndOfParticleEffect for one
 * second after the particle system's duration. HideStar cancels that scheduled call. Stars compare
 * by Index, the number left in the object's name after "Star" is removed, so sorting stars puts
 * them in that order.
 */
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Extensions;

namespace Assets.Scripts.GUI.InGame
{
    public class GuiStar : MonoBehaviour, System.IComparable<GuiStar>
    {
        public int Index { get; private set; }
        public GameObject SpriteActive { get; private set; }
        public ParticleSystem StarsParticleSystem { get; private set; }
        public GameObject SpritePassive { get; private set; }
        public Vector3 OriginalScale { get; private set; }
        public Vector3 OriginalPosition { get; private set; }
        public Quaternion OriginalRotation { get; private set; }
        public event System.Action<GuiStar> StarDropped;
        public event System.Action<GuiStar> StarDroppedAndParticleEffectFinished;

        /// <summary>
        /// Sorting a List&lt;GuiStar&gt; goes through this interface method, which orders Star1,
        /// Star2, ... by their parsed Index.
        /// </summary>
        int System.IComparable<GuiStar>.CompareTo(GuiStar obj)
        {
            return Index.CompareTo(obj.Index);
        }

        private void Awake()
        {
            // Init from name: Star1 -> 1
            Index = int.Parse(gameObject.name.Replace("Star", string.Empty));
            SpriteActive = transform.Find("spriteActive").gameObject;
            StarsParticleSystem = MyGameObject.GetComponentInChildren<ParticleSystem>(SpriteActive, true);
            SpritePassive = transform.Find("spritePassive").gameObject;

            MyLogger.Info("Awaking gui star");

            // Captured once here, so SetToOriginalPlace and the HudStar fall animation both return
            // to the pose the sprite had at Awake.
            OriginalScale = SpriteActive.transform.localScale;
            OriginalPosition = SpriteActive.transform.localPosition;
            OriginalRotation = SpriteActive.transform.localRotation;
        }

        public void SetToOriginalPlace()
        {
            SpriteActive.transform.localScale = OriginalScale;
            SpriteActive.transform.localPosition = OriginalPosition;
            SpriteActive.transform.localRotation = OriginalRotation;
        }

        public virtual void HideStar()
        {
            SpriteActive.SetActive(false);
            CancelInvoke("WaitForEndOfParticleEffect");
        }
        
        public virtual void ShowStar()
        {
            // Resetting first makes ScaleFrom end at OriginalScale rather than wherever an earlier
            // tween left the sprite; with an original scale of (1,1,1) the sprite appears at
            // (3,3,3) and shrinks back to (1,1,1).
            SetToOriginalPlace();
            iTween.ScaleFrom(SpriteActive, iTween.Hash(
                "time", 0.1f,
                "scale", OriginalScale * 3f,
                "easetype", iTween.EaseType.linear,
                "onComplete", "EffectsAfterStarIsShown",
                "onCompleteTarget", gameObject));
            SpriteActive.SetActive(true);
        }

        internal void EffectsAfterStarIsShown()
        {
            StarsParticleSystem.Play();
            if (StarDropped != null)
            {
                StarDropped(this);
            }
            // Invoke and CancelInvoke work by method name, so renaming WaitForEndOfParticleEffect
            // also means changing its name strings here, in HideStar and in HudStar.
            Invoke("WaitForEndOfParticleEffect", StarsParticleSystem.duration + 1f);
        }

        internal void WaitForEndOfParticleEffect()
        {
            if (StarDroppedAndParticleEffectFinished != null)
            {
                StarDroppedAndParticleEffectFinished(this);
            }
        }
    }
}
