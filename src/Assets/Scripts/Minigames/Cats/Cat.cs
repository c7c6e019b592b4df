/*
 * Drives a cat from its Animator's base-layer state. Walk and run states move it forward each
 * physics step, the turn state flips it around, and the end state hides it and raises
 * EndStateEntered once. Trigger volumes and ball hits set animator bools ("out", "hit", "close",
 * "frightened"), and PlaceSwitcher's attempt-start event sets "attemptStarted". OnEnable resets
 * the per-run flags and subscribes to PlaceSwitcher; OnDisable unsubscribes. Start hooks an
 * optional MecanimExtension for state-change callbacks.
 */
using System;
using System.Collections;
using Assets.Scripts.Extensions;
using UnitySharedLibrary.Global;
using UnityEngine;

namespace Assets.Scripts.Minigames.Cats
{
	[RequireComponent(typeof(Animator))]
	public class Cat : MonoBehaviour
	{
		public float Speed = 1f;

		private Animator _animator;
		private Renderer[] _renderers;

		private bool _isSetOutside;
		private bool _hidden;

		private AnimatorStateInfo _currentBaseState; // it stores the current state from the base layer of the animator, current We use this to know what the character is doing and make him respond acordingly.

		private Collider _collider; // it links to the animated character`s collider. To
		// enable us to activate/deactivate it, according to the animation.
		private bool _isInEndState;

        public event Action<Cat> EndStateEntered;

		static readonly int WalkState = Animator.StringToHash("Base Layer.walk"); // these integers are references to our animator`s states, stored as hashes to shorten performance time.
		static readonly int WalkState2 = Animator.StringToHash("Base Layer.walk2");
		static readonly int WalkState3 = Animator.StringToHash("Base Layer.walk3");
        static readonly int RunState = Animator.StringToHash("Base Layer.run");
        static readonly int RunState2 = Animator.StringToHash("Base Layer.run2");
        static readonly int RunState3 = Animator.StringToHash("Base Layer.run3");
        static readonly int RunNadskociState = Animator.StringToHash("Base Layer.run_nadskoci");

		static readonly int CistiState = Animator.StringToHash("Base Layer.cisti");

        static readonly int EndState = Animator.StringToHash("Base Layer.end");

		static readonly int TurnState = Animator.StringToHash("Base Layer.turn");
		
		void Awake()
		{
			_animator = GetComponent <Animator>();
			_renderers = GetComponentsInChildren<Renderer>(true);
		}
		
		void Start()
		{
			var mecanimExtension = GetComponent<MecanimExtension>();
			if (mecanimExtension != null)
			{
				mecanimExtension.AnimationStateChanged += OnAnimationStateChanged;
			}
		}

		/// <summary>
		/// Reacts only to entering the turn state: it sets the "turn" bool and rotates the cat 180
		/// degrees about its own up axis in place.
		/// </summary>
		private void OnAnimationStateChanged(AnimatorStateInfo animatorStateInfo)
		{
			if(animatorStateInfo.nameHash != TurnState)
				return;
			
			_animator.SetBool("turn", true);
			transform.RotateAround(transform.position, transform.up, 180f);
		}
		
		/// <summary>
		/// Re-enabling starts a fresh run: the animator is switched on, renderers are shown,
		/// animator speed is reset to 1, and both one-shot flags are cleared, so the end state can
		/// fire EndStateEntered again.
		/// </summary>
		void OnEnable()
		{
			StartCoroutine(StartAnimator(0));
			Show();
			StartCoroutine(GenerateIdleValue(1.5f));
			_animator.speed = 1;
			
			Singleton<PlaceSwitcher>.Instance.PlaceAttemptStarted += OnAttemptStarted;

			_isSetOutside = false;
			_isInEndState = false;
		}
		
		void OnDisable()
		{
			// The singleton may already be gone during teardown, so this checks for null before
			// unsubscribing.
			if (Singleton<PlaceSwitcher>.Instance != null)
				Singleton<PlaceSwitcher>.Instance.PlaceAttemptStarted -= OnAttemptStarted;
		}

		private void OnAttemptStarted()
		{
			_animator.SetBool("attemptStarted", true);
		}

		/// <summary>
		/// Reads the current base-layer state every physics step. Walk states move the cat forward
		/// by 1/150 of Speed per step, and run states by 1/30. With Speed 1 and a 0.02 s step, that
		/// is about 0.33 and 1.67 units per second. Only walk states copy Speed into animator
		/// playback speed.
		/// </summary>
		void FixedUpdate()
		{
			_currentBaseState = _animator.GetCurrentAnimatorStateInfo(0);

			if (_currentBaseState.nameHash == WalkState || _currentBaseState.nameHash == WalkState2 || _currentBaseState.nameHash == WalkState3)
			{
				_animator.speed = Speed;
				transform.position += transform.forward / 150 * Speed;
			}
			if (_currentBaseState.nameHash == RunState || _currentBaseState.nameHash == RunState2 || _currentBaseState.nameHash == RunState3 || _currentBaseState.nameHash == RunNadskociState)
			{
				transform.position += transform.forward / 30 * Speed;
			}

			// Hiding and the event are guarded by separate flags, so staying in the end state
			// hides the cat once and raises EndStateEntered once per enable.
			if (_currentBaseState.nameHash == EndState && !_hidden)
			{
				Hide();
			}
            if (_currentBaseState.nameHash == EndState && !_isInEndState)
            {
                if (EndStateEntered != null)
                    EndStateEntered(this);

                _isInEndState = true;
            }
		}
		
		/// <summary>
		/// Every interval (1.5 s from OnEnable), picks a random "idle" value in [0, 10] so the
		/// animator can vary idle animations.
		/// </summary>
		private IEnumerator GenerateIdleValue(float time)
		{
			while (enabled)
			{
				yield return new WaitForSeconds(time);
				float randomIdleValue = UnityEngine.Random.Range(0f, 10f);
				_animator.SetFloat("idle", randomIdleValue);
			}
		}
		
		private void Hide()
		{
			foreach (Renderer r in _renderers)
			{
				r.enabled = false;
			}
			_hidden = true;
		}
		
		private void Show()
		{
			foreach(Renderer r in _renderers)
			{
				r.enabled = true;
			}
			_hidden = false;
		}
		
		/// <summary>
		/// An "Outside" trigger hides the cat and sets "out". An "Inside" trigger undoes this only
		/// if the cat was set outside, so entering Inside first does nothing.
		/// </summary>
		void OnTriggerEnter(Collider other)
		{
			if (other.CompareTag("Outside"))
			{
				_animator.SetBool("out", true);
				Hide();
				_isSetOutside = true;
			}
			if (other.CompareTag("Inside") && _isSetOutside)
			{
				_animator.SetBool("out", false);
				Show();
				_isSetOutside = false;
			}
		}
		
		private IEnumerator StartAnimator(float time)
		{
			yield return new WaitForSeconds(time);
			_animator.enabled = true;
		}
		
		public void OutsideOfCatWasHitByBall()
		{
			StartCoroutine(WaitForHit());
		}

		/// <summary>
		/// Waits 0.25 s so that a direct hit reported by CatWasHitByBall in that window takes
		/// precedence. Only if "hit" is still false is "close" set.
		/// </summary>
		private IEnumerator WaitForHit()
		{
			yield return new WaitForSeconds(.25f);
			
			if (!_animator.GetBool("hit"))
			{
				_animator.SetBool("close", true);
			}	
		}
		
		public void CatWasHitByBall()
		{
			_animator.SetBool("hit", true);
		}

        public void FrightenCat()
        {
            _animator.SetBool("frightened", true);
        }
	}
}
