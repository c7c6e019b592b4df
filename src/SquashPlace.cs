// Place that should be used in squash minigame
public class SquashPlace : Place
{
    public SquashPlace()
	{

	}

    public override bool Movement()
    {
        return true;
    }

    public override void Awake()
    {
        base.Awake();
        //place is valid for squash: (no restrictions)
    }

    public override void AttemptNew(bool beginLevel)
    {
        ((SquashTrigger) MainTrigger).OnEnable();
    }
}
