/*
 * Collects its child cans and keeps a settable trigger reference, but the Completed property
 * always throws InvalidOperationException, so completion can't be read at the group level.
 */
using UnityEngine;
using System;

public class CansGroup : MonoBehaviour
{
	[SerializeField]
	private bool completed = false;

	private CansTrigger trigger; // nahrazeno eventem Can.CanWasPutDown
    private Can[] cans;

    void Awake()
    {
        cans = GetComponentsInChildren<Can>();
    }

	void OnEnable()
	{
		completed = false;
	}
	
	/// <summary>
	/// Throws on every read; completion is reported per can through Can.CanWasPutDown instead.
	/// </summary>
	public bool Completed
	{
		get
		{
            throw new InvalidOperationException("Groupy konvi uz se nevyuzivaji, ale je vse udelano na urovni jednotlivych konvi (vcetne eventu), pro vyuziti teto property by se musela upravit na vyuzit eventu pro Can tridu");
		}
	}
	
	public CansTrigger Trigger
	{

        set { trigger = value; } // zalezitost pro backward compatibilitu
		
	}
}
