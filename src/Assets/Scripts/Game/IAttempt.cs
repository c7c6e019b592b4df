using Assets.Scripts.Ball;

namespace Assets.Scripts.Game
{
    // Rule of a place that tells, each fixed step after the kick, whether the attempt is over.
    public interface IAttempt
    {
        bool AttemptEnded(BallController ballController);
    }
}
