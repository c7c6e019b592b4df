/// <summary>
/// A place type whose Movement always returns true, with no other behavior.
/// </summary>
public class WhipperPlace : Place
{    
    public WhipperPlace()
	{
	}

    public override bool Movement()
    {
        return true;
    }
}
