/// <summary>
/// A golf level that also shows how many cans are left. Prepare subscribes to CansCountUpdated only
/// when the main trigger is a CansTrigger, and shows the current count at once. Clean unsubscribes
/// and hides the extra level info text.
/// </summary>
public class CansPlace : GolfPlace
{
    private CansTrigger _cansTrigger;

    public override void Prepare()
    {
        base.Prepare();
        _cansTrigger = MainTrigger as CansTrigger;
        if (_cansTrigger != null)
        {
            _cansTrigger.CansCountUpdated += CansTriggerOnCansCountUpdated;
            CansTriggerOnCansCountUpdated(_cansTrigger.CansLeft);
        }
    }

    public override void Clean()
    {
        base.Clean();
        if(_cansTrigger != null)
        {
            _cansTrigger.CansCountUpdated -= CansTriggerOnCansCountUpdated;
        }
        UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.HideAdditionalLevelInfo();
    }

    private void CansTriggerOnCansCountUpdated(int cansLeft)
    {
        UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.ShowAdditionalLevelInfo(string.Format("{0} {1} left",
            cansLeft, cansLeft == 1 ? "can" : "cans"));
    }
}
