/*
 * Runs a penalty level with goalkeeper characters, boys and ball targets. Awake caches all three
 * kinds of component from the children, including inactive ones. Prepare enables the boys and
 * targets, and Clean disables them again. At each attempt start every active boy is told to catch
 * the ball, and at attempt end it receives the scoring info. A ball reset is allowed only while no
 * active ball-collider boy is outside its idle state.
 */
using Assets.Scripts.Global;
using Assets.Scripts.Misc;
using UnityEngine;

public class PenaltyPlace : Place
{
    private AnimatedCharacter[] characters;
    private BoyBehaviour[] boyBehaviours;
    private BallTarget[] ballTargets;

    public PenaltyPlace()
    {

    }


    public override void Awake()
    {
        base.Awake();

        // Cached once here because Prepare, Clean and the attempt hooks iterate these arrays
        // instead of searching again.
        characters = GetComponentsInChildren<AnimatedCharacter>(true);
        boyBehaviours = GetComponentsInChildren<BoyBehaviour>(true);

        ballTargets = GetComponentsInChildren<BallTarget>(true);
    }
	
	public override void CharactersToBasicPosition ()
	{
        foreach (GoalKeeper character in characters)
	    {
	        // Only characters active in the hierarchy are returned to their basic position.
	        if (character.gameObject.activeInHierarchy)
	        {
	            character.BasicPosition();
	        }
	    }
	}

    public override void Prepare()
    {
        base.Prepare();
        
        foreach (BoyBehaviour boyBehaviour in boyBehaviours)
        {
            boyBehaviour.GetComponent<BoyBehaviour>().enabled = true;
        }

        foreach (BallTarget ballTarget in ballTargets)
        {
            ballTarget.enabled = true;
            MyLogger.Info(string.Format("Enabling Ball Target '{0}'", ballTarget.name));           
        }
    }

    public override void Clean()
    {
        base.Clean();
        
        foreach (BoyBehaviour boyBehaviour in boyBehaviours)
        {
            boyBehaviour.enabled = false;
        }

        foreach (BallTarget ballTarget in ballTargets)
        {
            ballTarget.enabled = false;
        }
        MyLogger.Info(string.Format("Disabling Ball Target"));
    }

    public override void AttemptStarted(int numAttemptsMade)
    {
        //Catch brother's ball
        VariableGoal variableGoal = MainTrigger.GetComponent<VariableGoal>();
        //Should be done only if brother is behind the goalkeeper and goalkeeper should be in idle state
        foreach (BoyBehaviour boyBehaviour in boyBehaviours)
        {
            // Inactive boys are skipped, so only boys placed in this level try to catch the ball.
            if (boyBehaviour.gameObject.activeInHierarchy)
            {
                boyBehaviour.CatchBall();    
            }
        }
    }

    public override void AttemptEnded(IBallScoringInfo ballScoringInfo)
    {
        base.AttemptEnded(ballScoringInfo);
        foreach (BoyBehaviour boyBehaviour in boyBehaviours)
        {
            if (boyBehaviour.gameObject.activeInHierarchy)
            {
                // Each active boy receives the same scoring info for the attempt that just ended.
                boyBehaviour.AttemptEnded(ballScoringInfo);
            }
        }
    }

    public override bool Movement()
    {
        return true;
    }

    public override bool IsPossibleToResetBall()
    {
        foreach (BoyBehaviour boyBehaviour in boyBehaviours)
        {
            if (boyBehaviour.gameObject.activeInHierarchy)
            {
                // Only ball-collider boys can block a reset. An active ball-collider boy that is
                // not idle returns false, while boys of other types are ignored.
                if (boyBehaviour.CurrentBaseState.nameHash != BoyBehaviour.IDLE_STATE && boyBehaviour.boyType == BoyBehaviour.BoyType.BallCollider)
                {
                    return false;
                }
            }
        }

        // Also reached when there are no boys or none are active, so the reset is allowed.
        return true;
    }
}
