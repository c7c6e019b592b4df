/*
 * A character that wakes once when a collider tagged Ball hits it. It sets the animator's wake
 * flag, stops sound ID_48, plays ID_49 and moves the panel state machine to a struck-ball state
 * with a video. While awake, further hits do nothing. Enabling the component or calling
 * BasicPosition clears wake and plays ID_48 again.
 */
using Assets.Scripts.NGUI;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnityEngine;
using UnitySharedLibrary.Global;

public class GrannyBehaviour : AnimatedCharacter
{
    private Animator _animator;

    internal void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    internal void OnEnable()
    {
        BasicPosition();
    }

    public override void BasicPosition()
    {
        _animator.SetBool("wake", false);
        AudioController.Play("ID_48", transform);
    }

    internal void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.collider.tag == "Ball")
        {
            if (!_animator.GetBool("wake"))
            {
                _animator.SetBool("wake", true);
                AudioController.Stop("ID_48");
                AudioController.Play("ID_49");
                PlaceSwitcher.Instance.PanelMove.StateMachine.
                    ChangeState(new StrikedBallPanelState("badboy02.mp4"));
            }
        }
    }
}
