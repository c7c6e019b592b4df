/*
 * Moves this trigger along the straight line between two waypoints and shows a copy of a hidden
 * child renderer object as the cloth the ball can hit. OnEnable resets the flags and the start
 * position, then after AppearDelay replaces any earlier copy and listens to the copy's
 * CollisionEvents. Only then does FixedUpdate advance the position, and only while MovementStarted
 * is set. The first ball hit scores through the inherited goal path and raises TriggerHit. Once
 * the position passes DisappearPercentage in the direction of travel, movement stops, and after
 * DisappearDelay the cloth is set out, TriggerDeactivated is raised and the model is hidden.
 */
using System;
using System.Collections;
using Assets.Scripts.Ball;
using Assets.Scripts.Extensions;
using Assets.Scripts.Game.Attempt;
using Assets.Scripts.Global;
using Assets.Scripts.Minigames.Clothes;
using UnityEngine;
using UnitySharedLibrary.Global;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Goals
{
    public class ClothsTrigger : TargetsTrigger
    {
        public delegate void ClothObjectStateChangeDelegate(GameObject sender);

        #region serialized fields
	
        [SerializeField] public Texture2D NormalTexture;
        [SerializeField] public Texture2D DirtyTexture;
        /// <summary>
        /// Start position in percent; OnEnable divides by 100, so 25 places the trigger a quarter
        /// of the way from Waypoints[0] to Waypoints[1].
        /// </summary>
        [SerializeField] public int StartPercentageOnRope;
        /// <summary>
        /// With 95 the cloth leaves above 0.95 when moving forward and below 0.05 when moving
        /// backward.
        /// </summary>
        [SerializeField] public int DisappearPercentage = 95;
        [SerializeField] public float AppearDelay;
        [SerializeField] public float DisappearDelay;
        [SerializeField] public float ScoreCoef = 1;

        /// <summary>
        /// Must hold exactly two transforms, because FixedUpdate reads indexes 0 and 1.
        /// </summary>
        [SerializeField] public IndexedWrapper Waypoints;
	
        ///<summary>
        ///Amount of speed of the clothes movement along the path.
        ///</summary>

        public float AmountOfSpeed { get; set; }

        #endregion

        #region private fields

        private bool _clothHit;
        private bool _clothOut;
        /// <summary>
        /// Fraction of the way from the first waypoint to the second, kept in 0..1 by FixedUpdate.
        /// </summary>
        private float _currentPercentageOnPath;
        /// <summary>
        /// Inactive object used only as the source for Instantiate; the moving, hittable cloth is a
        /// copy of it.
        /// </summary>
        private GameObject _clothTemplate;
        private GameObject _clothGameObject;
        /// <summary>
        /// Path fraction added per fixed step; Start replaces this initial value.
        /// </summary>
        private float _speed = 0.003f;
        private ClothModel _clothModel;
        /// <summary>
        /// Stays false until a copy exists, and FixedUpdate does not advance the position before
        /// then.
        /// </summary>
        private bool _appeared;
        private bool _disappearing;

        #endregion

        #region properties and events
        public event ClothObjectStateChangeDelegate TriggerDeactivated;
        public event ClothObjectStateChangeDelegate TriggerHit;

        /// <summary>
        /// Latches true when the cloth is hit or goes out; only OnEnable clears it.
        /// </summary>
        public bool ClothDeactivated { get; private set; }        

        public bool ClothOut
        {
            get { return _clothOut; }

            // Only assigning true has effects, so the false assignments in OnEnable raise no
            // event.
            private set
            {
                _clothOut = value;
                if (_clothOut)
                {
                    ClothDeactivated = true;

                    if (TriggerDeactivated != null)
                        TriggerDeactivated(gameObject);
                }
            }
        }

        public bool ClothHit
        {
            get { return _clothHit; }

            private set
            {
                _clothHit = value;
                if (_clothHit)
                {
                    ClothDeactivated = true;

                    if (TriggerHit != null)
                        TriggerHit(gameObject);
                }
            }
        }

        public bool MovementStarted { get; set; }
        /// <summary>
        /// The sign picks the direction: positive moves toward Waypoints[1] and negative toward
        /// Waypoints[0]; with zero the disappear check never passes.
        /// </summary>
        public float DirectionOfMovement { get; set; }

        #endregion		

        #region Unity overrides
        internal void Awake()
        {
            // Takes the first Renderer among the children, inactive ones included; without any,
            // the [0] index throws.
            _clothTemplate = GetComponentsInChildren<Renderer>(true)[0].gameObject;
        }

        internal void Start()
        {
            _clothTemplate.SetActive(false);
            // AmountOfSpeed 3 gives 0.003 per fixed step, so a full crossing takes about 334
            // steps.
            _speed = AmountOfSpeed/1000f;

            if (Waypoints.Transforms.Length != 2)
                MyLogger.Error("Spatny pocet waypointu pro trigger", this);

        }

        public override void OnEnable()
        {
            base.OnEnable();

            // Restores the texture that a hit replaced with DirtyTexture.
            _clothTemplate.renderer.material.SetTexture("_MainTex", NormalTexture);
            ClothDeactivated = false;
            ClothHit = false;
            ClothOut = false;
            _currentPercentageOnPath = StartPercentageOnRope/100f;

            Waypoints.Initialize();

            // These coroutines are started by name, so they can be stopped by name; this cancels a
            // pending hide or spawn left from the previous enable.
            StopCoroutine("HideClothAndSetItOut");
            StopCoroutine("InstantiateClothFromTemplate");
            if (_clothGameObject != null)
            {
                // The old copy is only destroyed after AppearDelay, so its renderer is hidden
                // until then.
                _clothGameObject.renderer.enabled = false;
            }
            _appeared = false;
            _disappearing = false;

            StartCoroutine("InstantiateClothFromTemplate");
        }

        internal IEnumerator InstantiateClothFromTemplate()
        {
            yield return new WaitForSeconds(AppearDelay);

            if (_clothGameObject != null)
            {
                // Unsubscribes before destroying, so the old copy no longer calls the hit handler.
                _clothGameObject.GetComponent<CollisionEvents>().TriggerEnter -=
                    OnCollisionEventsTriggerEnter;
                Destroy(_clothGameObject);
            }

			_clothGameObject = Instantiate(_clothTemplate) as GameObject;

			if(_clothGameObject != null)
			{
				_clothModel = _clothGameObject.GetComponent<ClothModel>();
				
				_clothGameObject.transform.parent = _clothTemplate.transform.parent;
				_clothGameObject.transform.position = _clothTemplate.transform.position;
				_clothGameObject.transform.rotation = _clothTemplate.transform.rotation;

				// Adds CollisionEvents when the template has none, so the hit handler always has a
				// source to listen to.
				CollisionEvents events = _clothGameObject.GetComponent<CollisionEvents>();
				if (events == null)
					events = _clothGameObject.AddComponent<CollisionEvents>();

				events.TriggerEnter += OnCollisionEventsTriggerEnter;
				
				// The copy comes from an inactive template, and this toggle leaves it active.
				_clothGameObject.SetActive(false);
				_clothGameObject.SetActive(true);

				_appeared = true;
			}
			else
			{
				MyLogger.Error("Cloth copy from template wasn't succesfull");
			}
        }

        public override void OnDisable()
        {
            transform.localScale = new Vector3(1, 1, 1);
            if (_clothGameObject != null)
            {
                CollisionEvents collisionEvents = _clothGameObject.GetComponent<CollisionEvents>();
                if (collisionEvents != null)
                {
                    collisionEvents.TriggerEnter -=
                        OnCollisionEventsTriggerEnter;
                }
                Destroy(_clothGameObject);
            }
        }

        internal void FixedUpdate()
        {
            // With direction 1 and a speed of 0.003, each fixed step adds 0.003.
            if (_appeared && MovementStarted)
                _currentPercentageOnPath += DirectionOfMovement*_speed;

            _currentPercentageOnPath = Mathf.Clamp01(_currentPercentageOnPath);

            Vector3 start = Waypoints[0].transform.position;
            Vector3 end = Waypoints[1].transform.position;

            Vector3 dif = end - start;

            // Linear interpolation: at 0.5 the trigger sits midway between the waypoints.
            transform.position = start + dif*_currentPercentageOnPath;

            // Once the cloth is out, or its hiding has started, it keeps following the path, but
            // the disappear check does not run again.
            if (ClothOut || _disappearing)
                return;

            if ((DirectionOfMovement > 0 && _currentPercentageOnPath > DisappearPercentage/100f) ||
                (DirectionOfMovement < 0 && _currentPercentageOnPath < (100 - DisappearPercentage)/100f))
            {
				MovementStarted = false;
                // Cancels a spawn that is still waiting, so no new copy appears once the cloth has
                // started to leave.
                StopCoroutine("InstantiateClothFromTemplate");
                _disappearing = true;
                StartCoroutine("HideClothAndSetItOut");
            }
        }

        #endregion

        #region trigger and collider events
        /// <summary>
        /// Left empty so that this object's own collider never scores; hits arrive only through the
        /// copy's CollisionEvents.
        /// </summary>
        public override void OnTriggerEnter(Collider other)
        {

        }

        private void OnCollisionEventsTriggerEnter(Collider other)
        {
            // Scores only on the first ball hit; ClothHit blocks repeats until OnEnable clears it.
            if (!ClothHit && other.CompareTag("Ball"))
            {
                BallController ball = PlaceSwitcher.Instance.BallController;
                ball.ScoringInfo.SetParam("coef", ScoreCoef);
                ball.ScoringInfo.SetParam("itemsCountCoef", 0);
                // Adds 1 plus the inherited extra coefficient, so a coefficient of 0.5 adds 1.5.
                ball.ScoringInfo.AddParam("objectValueTrigger", 1 + extraTriggerCoeficient);
                ball.ScoringInfo.AddParam("hitItemsCount", 1);
                ball.ScoringInfo.Position = ball.Position;
                ball.BonusUpdatedBallStatus();

                GameObject otherGo = other.gameObject;

                if (otherGo != null)
                {
                    // Replaces the ball-controller position set above with the colliding object's
                    // position before the goal is recorded.
                    ball.ScoringInfo.Position = otherGo.transform.position;
                    // Runs the TargetsTrigger goal path, which marks the attempt scored and sets
                    // the spin and extraTrigger parameters.
                    GoalAchieved(otherGo);
                }  
                
                // Changes the template's material, so copies made later carry the dirty texture
                // until OnEnable restores it.
                _clothTemplate.renderer.material.SetTexture("_MainTex", DirtyTexture);
                ClothHit = true;
            }

            // The sound plays on every ball contact, including those after the hit.
            if (other.CompareTag("Ball"))
                AudioController.Play("ID_85", transform);
        }
        #endregion

        private void ClothModelOnClothAwayFromAttachment()
        {
            PlaceSwitcher.Instance.BallController.ScoringInfo.AddParam("objectValueTrigger", 1);
        }

        internal IEnumerator HideClothAndSetItOut()
        {
            yield return new WaitForSeconds(DisappearDelay);

            // ClothOut is set before the model is hidden, so TriggerDeactivated listeners run
            // while the cloth is still shown.
            ClothOut = true;

            if (_clothModel != null)
            {
                _clothModel.HideCloth();
            }
        }
    }
}
