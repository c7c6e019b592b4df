/// <summary>
/// Receives a notification together with the IObservable it concerns.
/// </summary>
public interface IObserver
{
    void Notify(IObservable observable);
}
