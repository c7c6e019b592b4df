/// <summary>
/// Contract for a character that can return to its basic position.
/// </summary>
public interface IAnimatedCharacter
{
    void BasicPosition();
}
