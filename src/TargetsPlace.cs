/*
 * A place type whose Movement always returns true, with no other behavior.
 */
using Assets.Scripts.Goals;

public class TargetsPlace : Place
{    
    public TargetsPlace()
	{ 
	}

    public override bool Movement()
    {
        return true;
    }
}
