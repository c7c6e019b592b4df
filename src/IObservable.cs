/// <summary>
/// Empty marker type that observers receive with each notification.
/// </summary>
public interface IObservable
{
}
