/*
 * Panel state that ends the current attempt when it is entered, unless the player is already in
 * the success or failure end-of-level state. Enter starts the EndGame coroutine on the panel. That
 * coroutine waits for one fixed update and then calls two things on the PlaceSwitcher singleton:
 * the forced attempt-ended event, with the stored video name, and the immediate end of the attempt
 * on ball respawning.
 */
using System.Collections;
using Assets.Scripts.FSM;
using Assets.Scripts.FSM.Player;
using UnitySharedLibrary.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
	public class StrikedBallPanelState : IState<NGUIPanelMove>
	{
		private readonly string _videoName;

		public StrikedBallPanelState(string videoName)
		{
			_videoName = videoName;
		}

		public void Enter(NGUIPanelMove entity)
		{
			IState<PlayerCharacter> currentState = Singleton<PlaceSwitcher>.Instance.playerCharacter.StateMachine.CurrentState;
			// Coroutines can only be started on an active object, so a panel that is inactive in
			// the hierarchy ends nothing here.
			if (!(currentState is EndOfLevelFailedPlayerState) && !(currentState is EndOfLevelSuccessPlayerState) && entity.gameObject.activeInHierarchy)
			{
				entity.StartCoroutine(EndGame(entity));
			}
		}

		public void ExecuteUpdate(NGUIPanelMove entity)
		{
		}

		public void ExecuteFixedUpdate(NGUIPanelMove entity)
		{
		}

		public void Exit(NGUIPanelMove entity)
		{
		}

		public bool OnMessage(NGUIPanelMove entity, Message messageContent)
		{
			return false;
		}

		private IEnumerator EndGame(NGUIPanelMove entity)
		{
			yield return new WaitForFixedUpdate();
			
			// With an empty name, the attempt is ended before the event fires. Any other value,
			// including null, fires the event first.
			if (_videoName == string.Empty)
			{
				Singleton<PlaceSwitcher>.Instance.BallRespawning.EndOfAttemptImmediate();
				Singleton<PlaceSwitcher>.Instance.AttemptEndedForceEvent(_videoName);			
			}
			else
			{
				Singleton<PlaceSwitcher>.Instance.AttemptEndedForceEvent(_videoName);
				Singleton<PlaceSwitcher>.Instance.BallRespawning.EndOfAttemptImmediate();
			}
		}
	}
}
