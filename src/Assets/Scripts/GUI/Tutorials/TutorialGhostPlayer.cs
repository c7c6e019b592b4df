/*
 * Plays a scripted shooting demonstration with tweened sprites and step labels, then makes the
 * player repeat it step by step. Two HOTween sequences run in parallel, one for the sprites and
 * one for the labels. They are built once and padded to equal length, so both can be sent to the
 * same time. Input is ignored during the first pass. After that, each finished sub-step jumps back
 * to the step held in _currentPlayingSequenceIndex. Press, drag and release on the touch element
 * advance that step, a wrong release restarts at the press step, and a correct release closes the
 * tutorial after two seconds.
 */
using Assets.Scripts.Control;
using Assets.Scripts.FSM;
using GA.API;
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;
using Assets.Scripts.Player;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.GUI.Tutorials
{
	public class TutorialGhostPlayer : MonoBehaviour
	{
		public NguiSimpleButton SkipButton;
		private const int RepeatMainSequenceCount = 1;
		private const int RepeatSubsequencesCount = 1;
		public UISprite TouchPlaceSprite;
		private NguiTutorialElement _touchPlaceElement;
		public UISprite TouchReleasePlaceSprite;
		private NguiTutorialElement _touchReleasePlaceElement;
		/// <summary>
		/// Both colors are white, so tweening between them changes only alpha. OnEnable starts
		/// every element at the invisible color.
		/// </summary>
		private readonly Color _invisibleColor = new Color(1f, 1f, 1f, 0f);
		private readonly Color _visibleColor = new Color(1f, 1f, 1f, 1f);
		public UISprite TouchIconSprite;
		public UISprite DontTouchIconSprite;
		private Color _step1LabelOriginalColor;
		public UISprite[] VectorIcons;
		private Vector3[] _vectorIconsPaths;
		public UISprite TouchSign;
		public UISprite ReleaseSign;
		public UISprite MoveSign;
		public UILabel Step1Label;
		public UILabel Step2Label;
		public UILabel Step3Label;
		public UILabel Step4Label;
		public UILabel LetMeShowLabel;
		private Vector3 _originalIconScale;
		private Vector3 _smallIconScale;
		private Sequence _mainSequence;
		private Sequence _labelSequence;
		private Sequence _mainSequence1;
		private Sequence _mainSequence2;
		private Sequence _mainSequence3;
		private Sequence _mainSequence4;
		private Sequence _labelSequence1;
		private Sequence _labelSequence2;
		private Sequence _labelSequence3;
		private Sequence _labelSequence4;
		private Sequence _endSequence;
		/// <summary>
		/// True during the first, demonstrative pass. While it is set, the touch handlers and
		/// OnSubsequenceComplete do nothing.
		/// </summary>
		private bool _playingMainSequence;
		private float[] _durations;
		private float[] _startPositions;
		/// <summary>
		/// The step being taught in follow mode: 1 is press, 2 is drag to the release place, 3 is
		/// release there. It indexes _startPositions, so step 1 replays the touch animation at 2 s.
		/// </summary>
		private int _currentPlayingSequenceIndex;

		void Awake()
		{
			_touchPlaceElement = TouchPlaceSprite.GetComponent<NguiTutorialElement>();
			_touchReleasePlaceElement = TouchReleasePlaceSprite.GetComponent<NguiTutorialElement>();
			_originalIconScale = TouchIconSprite.transform.localScale;
			_smallIconScale = _originalIconScale / 1.3f;
			_vectorIconsPaths = new Vector3[VectorIcons.Length + 1];
			for (int i = 0; i < VectorIcons.Length; i++)
			{
				_vectorIconsPaths[i] = VectorIcons[i].transform.localPosition;
			}
			// The release place is added last so the curved drag path ends on it. With three
			// vector icons the path has four points.
			_vectorIconsPaths[_vectorIconsPaths.Length - 1] = TouchReleasePlaceSprite.transform.localPosition;
		}

		void OnEnable()
		{
		    SkipButton.ButtonClicked += Skip;
			_touchPlaceElement.ButtonPressedDown += TouchPlaceElementOnButtonPressedDown;
			_touchPlaceElement.ButtonPressedUp += TouchPlaceElementOnButtonPressedUp;
			_touchPlaceElement.Dragging += TouchPlaceElementOnDragging;
			// This must be read before Step1Label is made invisible below. The label sequence,
			// built only on the first enable, fades back to the color cached at that time.
			_step1LabelOriginalColor = Step1Label.color;
		    Singleton<GUISwitcher>.Instance.ForceGuiRestartLevel();
			TouchReleasePlaceSprite.gameObject.SetActive(true);
			TouchPlaceSprite.color = _invisibleColor;
			TouchReleasePlaceSprite.color = _invisibleColor;
			TouchIconSprite.color = _invisibleColor;
			DontTouchIconSprite.color = _invisibleColor;
			Step1Label.color = _invisibleColor;
			Step2Label.color = _invisibleColor;
			Step3Label.color = _invisibleColor;
			Step4Label.color = _invisibleColor;
			for (int i = 0; i < VectorIcons.Length; i++)
			{
				VectorIcons[i].color = _invisibleColor;
			}
			TouchSign.color = _invisibleColor;
			ReleaseSign.color = _invisibleColor;
			MoveSign.color = _invisibleColor;
			if (this._mainSequence == null)
			{
				this.DefineSequences();
			}
			Design.NewEvent("Tutorial:Ghost:Shooting:Started");
			_mainSequence.Play();
			_labelSequence.Play();
			_playingMainSequence = true;
			LetMeShowLabel.text = "see \ninstructions...";
		}

	    private void Skip()
	    {
	        Design.NewEvent("Tutorial:Ghost:Shooting:Skipped");
            Close();
	    }

		void OnDisable()
		{
            SkipButton.ButtonClicked -= Skip;
			_touchPlaceElement.ButtonPressedDown -= TouchPlaceElementOnButtonPressedDown;
			_touchPlaceElement.ButtonPressedUp -= TouchPlaceElementOnButtonPressedUp;
			_touchPlaceElement.Dragging -= TouchPlaceElementOnDragging;
			// Rewinding and restoring normal speed let the next enable play both sequences from
			// the start.
			this._mainSequence.Rewind();
			this._labelSequence.Rewind();
			this.ChangeSequencesTimeScale(1f);
		}

		void Close()
		{
			// Deactivating the parent also deactivates this object, so OnDisable unsubscribes the
			// handlers and rewinds the sequences.
			transform.parent.gameObject.SetActive(false);
			Singleton<PlaceSwitcher>.Instance.playerCharacter.StateMachine.ChangeState(new OptionsPlayerState(true));
		}

		/// <summary>
		/// Step lengths: step 1 is 0.5 + 1 + 0.5 = 2 s. Step 2 is four 0.5 s tweens = 2 s. Step 3
		/// is 0.5 + 2 = 2.5 s, and its inserted fades all end by 2.5 s. Step 4 is 1 + 0.5 = 1.5 s.
		/// _mainSequence is therefore 8 s of steps, then 0.1 s, the callback and 10 s, which is
		/// 18.1 s in all.
		/// </summary>
		private void DefineSequences()
		{
			_mainSequence1 = new Sequence(new SequenceParms().Loops(1).OnComplete(OnSubsequenceComplete, 0));
			this._mainSequence1.Append(HOTween.To(DontTouchIconSprite, 0.5f, new TweenParms().Prop("color", _visibleColor)));
			this._mainSequence1.AppendInterval(1f);
			this._mainSequence1.Append(HOTween.To(DontTouchIconSprite, 0.5f, new TweenParms().Prop("color", _invisibleColor)));
			_mainSequence2 = new Sequence(new SequenceParms().Loops(1).OnComplete(OnSubsequenceComplete, 0));
			this._mainSequence2.Append(HOTween.To(TouchPlaceSprite, 0.5f, new TweenParms().Prop("color", _visibleColor)));
			this._mainSequence2.Append(HOTween.To(TouchIconSprite, 0.5f, new TweenParms().Prop("color", _visibleColor)));
			this._mainSequence2.Append(HOTween.To(TouchSign, 0.5f, new TweenParms().Prop("color", _visibleColor)));
			this._mainSequence2.Append(HOTween.To(TouchIconSprite.transform, 0.5f, new TweenParms().Prop("localScale", _smallIconScale)));
			_mainSequence3 = new Sequence(new SequenceParms().Loops(1).OnComplete(OnSubsequenceComplete, 1));
			this._mainSequence3.Append(HOTween.To(TouchReleasePlaceSprite, 0.5f, new TweenParms().Prop("color", _visibleColor)));
			// The touch icon follows a curved path through the vector icon positions to the
			// release place. Meanwhile the vector icons fade in at 0.5, 1 and 1.5 s, and the move
			// sign fades in at 1 s.
			this._mainSequence3.Append(HOTween.To(this.TouchIconSprite.transform, 2f, new TweenParms().Prop("localPosition", new PlugVector3Path(this._vectorIconsPaths, PathType.Curved))));
			this._mainSequence3.Insert(1f, HOTween.To(MoveSign, 0.5f, new TweenParms().Prop("color", _visibleColor)));
			this._mainSequence3.Insert(0.5f, HOTween.To(VectorIcons[0], 0.5f, new TweenParms().Prop("color", _visibleColor)));
			this._mainSequence3.Insert(1f, HOTween.To(VectorIcons[1], 0.5f, new TweenParms().Prop("color", _visibleColor)));
			this._mainSequence3.Insert(1.5f, HOTween.To(VectorIcons[2], 0.5f, new TweenParms().Prop("color", _visibleColor)));
			_mainSequence4 = new Sequence(new SequenceParms().Loops(1).OnComplete(OnSubsequenceComplete, 3));
			this._mainSequence4.Append(HOTween.To(TouchIconSprite.transform, 1f, new TweenParms().Prop("localScale", _originalIconScale)));
			this._mainSequence4.Insert(0f, HOTween.To(ReleaseSign, 0.5f, new TweenParms().Prop("color", _visibleColor)));
			this._mainSequence4.AppendInterval(0.5f);
			this._mainSequence = new Sequence(new SequenceParms().Loops(1));
			this._mainSequence.Append(this._mainSequence1);
			this._mainSequence.Append(this._mainSequence2);
			this._mainSequence.Append(this._mainSequence3);
			this._mainSequence.Append(this._mainSequence4);
			this._mainSequence.AppendInterval(0.1f);
			this._mainSequence.AppendCallback(MainSequenceEnded);
			this._mainSequence.AppendInterval(10f);
			this._labelSequence1 = new Sequence(new SequenceParms().Loops(1));
			this._labelSequence1.Append(HOTween.To(Step1Label, 0.1f, new TweenParms().Prop("color", _step1LabelOriginalColor)));
			this._labelSequence1.AppendInterval(1.8f);
			this._labelSequence1.Append(HOTween.To(Step1Label, 0.1f, new TweenParms().Prop("color", _invisibleColor)));
			this._labelSequence2 = new Sequence(new SequenceParms().Loops(1));
			this._labelSequence2.Append(HOTween.To(Step2Label, 0.1f, new TweenParms().Prop("color", _visibleColor)));
			this._labelSequence2.AppendInterval(2.3f);
			this._labelSequence2.Append(HOTween.To(Step2Label, 0.1f, new TweenParms().Prop("color", _invisibleColor)));
			this._labelSequence3 = new Sequence(new SequenceParms().Loops(1));
			this._labelSequence3.Append(HOTween.To(Step3Label, 0.1f, new TweenParms().Prop("color", _visibleColor)));
			this._labelSequence3.AppendInterval(2.3f);
			this._labelSequence3.Append(HOTween.To(Step3Label, 0.1f, new TweenParms().Prop("color", _invisibleColor)));
			this._labelSequence4 = new Sequence(new SequenceParms().Loops(1));
			this._labelSequence4.Append(HOTween.To(Step4Label, 0.1f, new TweenParms().Prop("color", _visibleColor)));
			this._labelSequence4.AppendInterval(1.9f);
			this._labelSequence = new Sequence(new SequenceParms().Loops(1));
			this._labelSequence.Append(this._labelSequence1);
			this._labelSequence.Append(this._labelSequence2);
			this._labelSequence.Append(this._labelSequence3);
			this._labelSequence.Append(this._labelSequence4);
			// The label steps last 2, 2.5, 2.5 and 2 s, which is 9 s, so this pads 18.1 - 9 = 9.1
			// s. Both sequences then have the same length and can be sent to the same time
			// position.
			this._labelSequence.AppendInterval(this._mainSequence.duration - this._labelSequence.duration);
			this._durations = new float[4];
			this._durations[0] = this._mainSequence1.duration;
			this._durations[1] = this._mainSequence2.duration;
			this._durations[2] = this._mainSequence3.duration;
			this._durations[3] = this._mainSequence4.duration;
			this._startPositions = new float[4];
			this._startPositions[0] = 0f;
			// Start times are running sums of the step lengths. With 2, 2, 2.5 and 1.5 s they are
			// 0, 2, 4 and 6.5 s.
			for (int i = 1; i < 4; i++)
			{
				this._startPositions[i] = this._startPositions[i - 1] + this._durations[i - 1];
			}
		}

		/// <summary>
		/// Acts only in follow mode. It restores normal speed after any fast-forward and sends both
		/// sequences to the start of the current step. For example, with step 2 every step end
		/// jumps to 4 s, so the drag animation repeats until the player advances.
		/// </summary>
		private void OnSubsequenceComplete(TweenEvent tweenEvent)
		{
			if (!this._playingMainSequence)
			{
				this.ChangeSequencesTimeScale(1f);
				this._mainSequence.GoTo(this._startPositions[this._currentPlayingSequenceIndex]);
				this._labelSequence.GoTo(this._startPositions[this._currentPlayingSequenceIndex]);
				MyLogger.Info("Rewinding current", null);
			}
		}

		/// <summary>
		/// Switches to follow mode. It clears the flag so input is handled, restarts both sequences
		/// from zero, and sets step 1, so the first finished sub-step jumps to the press animation
		/// at 2 s.
		/// </summary>
		private void MainSequenceEnded()
		{
			this._mainSequence.Pause();
			this._labelSequence.Pause();
			this._playingMainSequence = false;
			this._mainSequence.Rewind();
			this._labelSequence.Rewind();
			LetMeShowLabel.text = "follow \ninstructions!";
			Design.NewEvent("Tutorial:Ghost:Shooting:Follow");
			this._currentPlayingSequenceIndex = 1;
			this._mainSequence.Play();
			this._labelSequence.Play();
		}

		private void PlaySequence()
		{
			// Runs both sequences ten times faster so the current step ends quickly. Its
			// completion then resets the speed and jumps to the step now held in
			// _currentPlayingSequenceIndex.
			this.ChangeSequencesTimeScale(10f);
		}

		private void ChangeSequencesTimeScale(float timescale)
		{
			this._mainSequence.timeScale = timescale;
			this._labelSequence.timeScale = timescale;
		}

		private void TouchPlaceElementOnButtonPressedUp()
		{
			if (this._playingMainSequence)
			{
				return;
			}
			// Success needs step 3 and the touch to be over the release place when it is lifted.
			// Any other release cancels the simulated shot and restarts at step 1.
			if (_currentPlayingSequenceIndex == 3 && (UICamera.currentTouch.current == TouchReleasePlaceSprite.gameObject))
			{
				Singleton<GUISwitcher>.Instance.SimulatePanelMoveOnPress(false);
				LetMeShowLabel.text = "great!";
				this._mainSequence.Pause();
			    _labelSequence.Pause();
				Design.NewEvent("Tutorial:Ghost:Shooting:Finished");
				Invoke("Close", 2f);
			}
			else
			{
				Singleton<GUISwitcher>.Instance.SimulateCancelShot();
				Design.NewEvent("Tutorial:Ghost:Shooting:Failed:" + this._currentPlayingSequenceIndex);
				this._currentPlayingSequenceIndex = 1;
				// Fast-forwarding ends the current step, and because the index is now 1, its
				// completion jumps back to the press animation.
				this.PlaySequence();
				LetMeShowLabel.text = "try \nagain...";
			}
		}

		private void TouchPlaceElementOnButtonPressedDown()
		{
			if (this._playingMainSequence)
			{
				return;
			}
			// A press counts only at step 1. It starts the simulated panel press and fast-forwards
			// to the drag step.
			if (this._currentPlayingSequenceIndex == 1)
			{
				Singleton<GUISwitcher>.Instance.SimulatePanelMoveOnPress(true);
				this._currentPlayingSequenceIndex++;
				this.PlaySequence();
			}
		}

		private void TouchPlaceElementOnDragging()
		{
			if (_playingMainSequence)
			{
				return;
			}
			// Moves to step 3 once the drag reaches the release place during step 2. Dragging
			// anywhere else changes nothing.
			if (_currentPlayingSequenceIndex == 2 && (UICamera.currentTouch.current == TouchReleasePlaceSprite.gameObject))
			{
				_currentPlayingSequenceIndex++;
				PlaySequence();
			}
		}
	}
}
