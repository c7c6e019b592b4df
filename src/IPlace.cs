/*
 * Callbacks named for stages of an attempt, from new through ended and its timeout, plus
 * level-completion and shoot-range queries.
 */
using Assets.Scripts.Ball;

public interface IPlace
{
    void AttemptNew(bool beginLevel);
    void AttemptStarted(int numAttemptsMade);
    void AttemptUpdated(BallController.UpdateReason reason, IBallScoringInfo ballScoringInfo);
    void AttemptEnded(IBallScoringInfo ballScoringInfo);
    void AttemptEndedPlusTimeout();
    bool IsLevelCompleted();
    bool BallInShootRange();
}
