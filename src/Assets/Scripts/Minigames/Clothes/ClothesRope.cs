/*
 * Coordinates every ClothsTrigger under this rope. On enable, it resets their speed, direction,
 * movement flag and active state. It routes both their deactivated and hit events to one handler,
 * which raises AllClothsDeactivated once every trigger reports ClothDeactivated and
 * ClothsCountChanged on each report. Other code can start movement, reverse direction, and read
 * hit, missed and remaining counts across the triggers.
 */
using System;
using System.Linq;
using Assets.Scripts.Global;
using Assets.Scripts.Goals;
using UnityEngine;

namespace Assets.Scripts.Minigames.Clothes
{
    public class ClothesRope : MonoBehaviour
    {
        private ClothsTrigger[] _clothsTriggers;

        public float Speed;
	
		public bool StartMovementWithFirstShot;
		
		public bool ReverseMovementWithFirstShot;
		
		public event ClothsTrigger.ClothObjectStateChangeDelegate AllClothsDeactivated;

        public event Action ClothsCountChanged;

		public bool HasAllClothesActive { get; private set; }

        void Awake()
        {
            // Includes inactive children, so triggers that were deactivated in an earlier run are
            // found and reactivated in OnEnable.
            _clothsTriggers = GetComponentsInChildren<ClothsTrigger>(true);
        }

        void OnEnable()
        {
            HasAllClothesActive = true;
            foreach (var clothsTrigger in _clothsTriggers)
            {
                clothsTrigger.AmountOfSpeed = Speed;
                // With StartMovementWithFirstShot set, the cloths start still until something sets
                // MovementStarted to true.
                clothsTrigger.MovementStarted = !StartMovementWithFirstShot;
                clothsTrigger.DirectionOfMovement = 1f;
                clothsTrigger.gameObject.SetActive(true);
                // These subscriptions are paired with the removals in OnDisable; without them,
                // each re-enable would add another handler and the events would fire repeatedly.
                clothsTrigger.TriggerDeactivated += ClothsTriggerDeactivated;
                clothsTrigger.TriggerHit += ClothsTriggerDeactivated;
            }
        }

        void OnDisable()
        {
            foreach (var clothsTrigger in _clothsTriggers)
            {
                clothsTrigger.TriggerDeactivated -= ClothsTriggerDeactivated;
                clothsTrigger.TriggerHit -= ClothsTriggerDeactivated;
            }
        }

        private void ClothsTriggerDeactivated(GameObject sender)
        {
            MyLogger.Info("Cloth not visible (hit or disappeard)", sender);

            // HasAllClothesActive turns false only when every trigger is deactivated;
            // ClothsCountChanged is raised on every report either way.
            if (_clothsTriggers.All(clothsTrigger => clothsTrigger.ClothDeactivated))
            {
                HasAllClothesActive = false;

                if (AllClothsDeactivated != null) AllClothsDeactivated(gameObject);
            }

            if (ClothsCountChanged != null) ClothsCountChanged();
        }

        public bool MovementStarted
        {
            set
            {
                foreach (var clothsTrigger in _clothsTriggers)
                {
                    clothsTrigger.MovementStarted = value;
                }
            }
        }

        /// <summary>
        /// Toggles each trigger between forward at 1 and backward at -0.5, so reversed cloths move
        /// at half speed; a direction of exactly 0 is left unchanged.
        /// </summary>
        public void ReverseDirectionOfMovement()
        {
            foreach (var clothesTrigger in _clothsTriggers)
            {
                if (clothesTrigger.DirectionOfMovement > 0f)
                {
                    clothesTrigger.DirectionOfMovement = -.5f;
                }
                else if (clothesTrigger.DirectionOfMovement < 0f)
                {
                    clothesTrigger.DirectionOfMovement = 1f;
                }
            }
        }

        public int HitClothesCount
        {
            get
            {
                var result = 0;
                foreach (var clothesTrigger in _clothsTriggers)
                {
                    if (clothesTrigger.ClothHit)
                        result++;
                }
                return result;
            }
        }

        /// <summary>
        /// Counts every cloth not hit, including ones that left, so HitClothesCount plus
        /// MissedClothesCount equals the trigger count.
        /// </summary>
        public int MissedClothesCount
        {
            get
            {
                var result = 0;
                foreach (var clothesTrigger in _clothsTriggers)
                {
                    if (!clothesTrigger.ClothHit)
                        result++;
                }
                return result;
            }
        }

        /// <summary>
        /// Counts cloths neither hit nor out. For example, with 5 cloths, 2 hit and 1 out, Hit is
        /// 2, Missed is 3 and Left is 2.
        /// </summary>
        public int LeftClothesCount
        {
            get
            {
                var result = 0;
                foreach (var clothesTrigger in _clothsTriggers)
                {
                    if (!clothesTrigger.ClothHit && !clothesTrigger.ClothOut)
                        result++;
                }
                return result;
            }
        }
    }
}
