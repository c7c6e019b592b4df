/// <summary>
/// Contract for an object that is told to catch the ball.
/// </summary>
public interface IGoalKeeper
{
    void CatchBall();
}
