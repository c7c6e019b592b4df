/*
 * Abstract MonoBehaviour base whose subclasses implement IObserver's Notify.
 */
using UnityEngine;

public abstract class Observer : MonoBehaviour, IObserver
{
    #region Implementation of IObserver

    public abstract void Notify(IObservable observable);

    #endregion
}
