// Total: the points of each attempt add up. Continuous, ContinuousCans: the points of the running
// attempt replace the level's points.
public enum ScoringType
{
    Total,
    Continuous,
    ContinuousCans
}
