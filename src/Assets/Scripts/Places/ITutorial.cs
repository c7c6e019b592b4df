/*
 * The contract for a place's tutorial, which can be shown and hidden.
 */
namespace Assets.Scripts.Places
{
    public interface ITutorial
    {
        void Show();
        void Hide();
    }
}
