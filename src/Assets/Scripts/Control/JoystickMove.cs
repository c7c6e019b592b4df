/*
 * Turns a touch-and-drag on the screen into a movement vector that is raised to
 * MovementAmountChanged listeners on each physics step. OnPress records where the touch began and
 * shows the thumb base and the stick there. FixedUpdate measures how far the live touch is from
 * that start, passes the offset and one centimetre's worth of pixels to
 * Geometry.ComputeConstrainedVelocity, scales the result and raises the event, optionally keeping
 * only one direction of vertical motion. OnDrag places the stick at start plus the offset stored
 * by FixedUpdate. After release, and on Disable, the event reports zero.
 */
using System;
using UnitySharedLibrary.Global;
using UnityEngine;

using UnitySharedLibrary.Utils;

namespace Assets.Scripts.Control
{
		public class JoystickMove : MonoBehaviour, IMove
		{
				public GameObject JoystickThumbBase;
				public GameObject JoystickThumbStick;
				public GameObject InfoLabel;
				private UICamera.MouseOrTouch _touch;
				private Vector2 _firstTouchPos;

				private Vector2 _deltaMousePos = Vector2.zero;

				private bool _pressed;

				private float _nguiCorrection;

				public event Action<Vector2> MovementAmountChanged;

				public bool PositivelyConstrainedMovement { get; set; }

		        public bool NegativelyConstrainedMovement { get; set; }

		        internal void OnEnable()
				{
						// Ratio of real screen pixels to NGUI virtual units, used to divide touch
						// positions when placing widgets; e.g. a 1536-pixel-high screen with
						// manualHeight 768 gives 2, so a touch at pixel 400 becomes local 200.
						_nguiCorrection = (float) Screen.height/GUISwitcher.Instance.UiRoot.manualHeight;

						// Both constraints are cleared on every enable, so callers must set them
						// again after re-enabling.
						PositivelyConstrainedMovement = false;
		                NegativelyConstrainedMovement = false;
				}

				internal void OnDisable()
				{
				}

				public void Enable()
				{
						gameObject.SetActive(true);
						enabled = true;
				}

				public void Disable()
				{
						gameObject.SetActive(false);
						enabled = false;
				
						// FixedUpdate stops running once disabled, so a single zero is sent here
						// to stop listeners.
						if (MovementAmountChanged != null)
						{
								MovementAmountChanged(Vector2.zero);
						}
				}

				public bool IsEnabled()
				{
						return enabled;
				}

				public void OnDrag()
				{
						// Uses the offset from the most recent FixedUpdate, so the stick shows the
						// value last reported to listeners.
						JoystickThumbStick.transform.localPosition = new Vector2(_firstTouchPos.x + _deltaMousePos.x, 
								_firstTouchPos.y + _deltaMousePos.y) / _nguiCorrection;
				}

				internal void FixedUpdate()
				{
						// With no subscribers nothing is computed, so _deltaMousePos, and with it
						// the stick position in OnDrag, stops changing.
						if(MovementAmountChanged == null)
						{
								return;
						}
						
						if(_pressed)
						{
                                Vector2 absoluteTouchPosition = _touch.pos;

                                // The offset is in raw screen pixels measured from the press
                                // point.
                                _deltaMousePos = Geometry.ComputeConstrainedVelocity(absoluteTouchPosition - _firstTouchPos, Globals.ConvertCmToPixels(1f));

                                // Scaling chain: pixels / 750 * 100 * fixed step, then converted
                                // to centimetres and multiplied by 50; e.g. a 150 px offset with a
                                // 0.02 s step gives 150/750*100*0.02 = 0.4 px before conversion.
                                Vector2 currentMouseMove = _deltaMousePos / 750.0f * 100 * Time.fixedDeltaTime;
                                currentMouseMove = new Vector2(Globals.ConvertPixelsToCm(currentMouseMove.x), Globals.ConvertPixelsToCm(currentMouseMove.y)) * 50;

                                // The positive constraint passes only negative y and the negative
                                // one only positive y, and both drop x; if both are set, the
                                // positive branch wins.
                                if (PositivelyConstrainedMovement)
                                {
                                    MovementAmountChanged(new Vector2(0, currentMouseMove.y < 0 ? currentMouseMove.y : 0));
                                }
                                else if (NegativelyConstrainedMovement)
                                {
                                    MovementAmountChanged(new Vector2(0, currentMouseMove.y > 0 ? currentMouseMove.y : 0));
                                }
                                else
                                {
                                    MovementAmountChanged(new Vector2(currentMouseMove.x, currentMouseMove.y));
								}
						}
						else
						{
							MovementAmountChanged(Vector2.zero);
						}
				}

				public void OnPress(bool isDown)
				{
						if (isDown)
						{
								// The touch object is kept so FixedUpdate can read its live
								// position while the finger is held.
								_touch = UICamera.currentTouch;
								Vector2 touchInGUIAreaPos = _touch.pos;

								var nguiCorrectedPos = new Vector2(touchInGUIAreaPos.x/_nguiCorrection, touchInGUIAreaPos.y/_nguiCorrection);

								_pressed = true;
								JoystickThumbBase.transform.localPosition = nguiCorrectedPos;
								JoystickThumbStick.transform.localPosition = nguiCorrectedPos;

								JoystickThumbBase.SetActive(true);
								JoystickThumbStick.SetActive(true);

								// Stored uncorrected because FixedUpdate subtracts it from raw
								// touch positions and OnDrag divides the sum by the correction
								// afterwards.
								_firstTouchPos = touchInGUIAreaPos;
						}
						if (!isDown)
						{
								_pressed = false;
								JoystickThumbBase.SetActive(false);
								JoystickThumbStick.SetActive(false);
						}
				}
		}
}
