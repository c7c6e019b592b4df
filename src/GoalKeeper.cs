/*
 * Abstract animated character that adds CatchBall, which BoyBehaviour overrides.
 */
using UnityEngine;

public abstract class GoalKeeper : AnimatedCharacter, IAnimatedCharacter, IGoalKeeper
{
    public abstract void CatchBall();
}
