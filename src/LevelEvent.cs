/// <summary>
/// Enumeration with two cases, Same and New, used for level events.
/// </summary>
public enum LevelEvent
{
    Same,
    New
}
