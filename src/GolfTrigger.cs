/*
 * Golf goal: a ball entering the trigger marks the attempt scored. While the trigger is enabled,
 * the obstacle's renderers use copies of their materials with the highlight shader; on disable
 * their original materials are put back. Awake records those renderers and materials, so Obstacle
 * must be set before then.
 */
using System.Collections.Generic;
using Assets.Scripts.Ball;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Attempt;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class GolfTrigger : GoalTrigger
{
    public GameObject Obstacle;
	public Shader ObstacleHighlightShader;

	private readonly Dictionary<Renderer, Material[]> _originalRenderersMaterials = new Dictionary<Renderer, Material[]>();
	private readonly HashSet<Renderer> _renderers = new HashSet<Renderer>();
	/// <summary>
	/// Maps each original material to its highlighted copy, so a material shared by several
	/// renderers, or met again on a later enable, gets a single copy.
	/// </summary>
	private readonly Dictionary<Material, Material> _highlightedMaterials = new Dictionary<Material, Material>();

	public void Awake()
	{
		ProcessMaterialReferences();
	}
	#region unity callbacks
	public override void OnEnable()
    {
        base.OnEnable();
        HighlightObstacle();
    }

    public override void OnDisable()
    {
        base.OnDisable();
		UnHighlightObstacle();
    }

    public override void OnTriggerEnter(Collider other)
    {
        // Unlike the base trigger, this checks neither enabled nor Scored, so every ball entry
        // calls GoalAchieved.
        if (other.CompareTag("Ball"))
        {
            GoalAchieved(other.gameObject);
        }
    }
    #endregion

    /// <summary>
    /// Only marks the attempt scored; the base trigger's spin parameter is not set.
    /// </summary>
    protected override void GoalAchieved(GameObject ball)
    {
        MyLogger.Info("Golf game finished by achieving golf trigger.");
        PlaceSwitcher.Instance.BallController.ScoringInfo.SetScored();
    }

    public override void Notify(IObservable observable){}

	public override IAttempt AttemptType()
	{
		return new GolfAttempt();
    }

	public override IBallScoringInfo CreateBallScoringInfo()
	{
		return new GolfScoringInfo();
    }

	void ProcessMaterialReferences()
	{
        // Obstacle must be assigned; renderers added later are never highlighted.
        var renderers = Obstacle.GetComponentsInChildren<Renderer>();
		foreach (var r in renderers)
		{
			_renderers.Add(r);
			
			// store reference to original material
			var originalMaterials = r.sharedMaterials;
			_originalRenderersMaterials.Add(r, originalMaterials);				
		} 
	}

	void HighlightObstacle()
	{
		foreach (var renderer in _renderers)
		{
			// store original material
			var originalMaterials = renderer.sharedMaterials;
			
			// iterate over materials and create new ones
			var highlightedMaterials = new Material[originalMaterials.Length];
			// Copies each material with the highlight shader, or reuses the copy made on an
			// earlier enable.
			for (var i = 0; i < originalMaterials.Length; i++)
			{
				var originalMaterial = originalMaterials[i];

				// check if we already created highlighted version in this session
				if (!_highlightedMaterials.ContainsKey(originalMaterial))
				{
					// create a new instance of the material
					highlightedMaterials[i] = new Material(originalMaterial)
					{
						shader = ObstacleHighlightShader,
						name = originalMaterial.name + "_highlighted"
					};

					// store reference to highlighted material
					_highlightedMaterials.Add(originalMaterial, highlightedMaterials[i]);
				}
				else
				{
					// get highlighted version from list
					highlightedMaterials[i] = _highlightedMaterials[originalMaterial];
				}
			}			
			
			// Assigns through sharedMaterials, so the cached copies are used as they are.
			renderer.sharedMaterials = highlightedMaterials;
		}
	}

	void UnHighlightObstacle()
	{
		foreach (var renderer in _renderers)
		{
			if (renderer != null)			
			{
                // Restores the arrays recorded in Awake; renderers destroyed since then compare
                // equal to null and are skipped.
                renderer.materials = _originalRenderersMaterials[renderer];
			}
		}
	}	
}
