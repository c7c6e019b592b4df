/*
 * Builds the goal sectors for a goal and maps a target point to the sector that contains it. The
 * constructor sorts the GoalZone children, pairs them in order with fixed animation names and
 * numbers, and records how far the GoalZonesContainer sits above the goal. GetSector raises the
 * target by that offset, converts it into the container's local space, and returns the first
 * sector whose Contains accepts it, or null.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Global;
using UnityEngine;
using Object = UnityEngine.Object;

public class GoalSectorsFactory
{
	private List<GoalSector> listGoalSectors;
	private readonly GoalZone[] goalZones;
	private readonly Assets.Scripts.Goals.GoalZonesContainer _goalZonesContainer;
	private readonly Transform goal;

	private readonly float _goalContainerYDiff;

	private GoalSectorsFactory(Transform goal)
	{
		goalZones = goal.GetComponentsInChildren<GoalZone>();
		_goalZonesContainer = goal.GetComponentInChildren<Assets.Scripts.Goals.GoalZonesContainer>();
		// Array.Sort uses GoalZone's own comparison, so zone order depends on it.
		// InitializeGoalSectors indexes zones 0 to 8 and throws with fewer than nine.
		Array.Sort(goalZones);
		listGoalSectors = InitializeGoalSectors();

		this.goal = goal;

		// Measured at construction, before SetGoalSectorsToGoalKeeperPosition can move the
		// container, so the original height gap is kept even after a move.
		_goalContainerYDiff = _goalZonesContainer.transform.position.y - goal.position.y;
	}

	public static GoalSectorsFactory Create(Transform goal)
	{
		return new GoalSectorsFactory(goal);
	}

	public void SetGoalSectorsToGoalKeeperPosition(Transform goalkeeper)
	{
		// Moves only the container. The sectors are not rebuilt, and GetSector still adds the
		// saved vertical offset.
		_goalZonesContainer.transform.position = goalkeeper.transform.position;
	}

	public void ClearSectors()
	{
		foreach (var goalSector in listGoalSectors)
		{
			goalSector.InitializeSector();
		}
	}

	public GoalSector GetSector(Vector3 target)
	{
		// Example: if the container started 0.3 above the goal, a target at y 1.0 is tested at y
		// 1.3 in world space before the conversion.
		var hitPoint = target + new Vector3(0f, _goalContainerYDiff, 0f);
		Vector3 hitPointInGoalZoneContainerCoor = _goalZonesContainer.transform.InverseTransformPoint(hitPoint);

		MyLogger.Info(hitPointInGoalZoneContainerCoor);

		foreach (var goalSector in listGoalSectors)
		{
			if (goalSector.Contains(hitPointInGoalZoneContainerCoor))
				return goalSector;
		}
		return null;
	}

	private List<GoalSector> InitializeGoalSectors()
	{
		List<GoalSector> goalSectors = new List<GoalSector>();

		goalSectors.Add(new GoalSector(goalZones[0], new[] { "Brankar_L_sibenice_aa" }, new[] { 0.5f }, new[] { 0.05f },
										GoalSector.SwitchType.None
										));

		goalSectors.Add(new GoalSector(goalZones[1], new[] { "Brankar_S_hlava_aa" }, new[] { 0.5f }, new[] { 0.05f },
										GoalSector.SwitchType.None
										));

		goalSectors.Add(new GoalSector(goalZones[2], new[] { "Brankar_R_sibenice_aa" }, new[] { 0.5f }, new[] { 0.05f },
									GoalSector.SwitchType.None
									));

		goalSectors.Add(new GoalSector(goalZones[3], new[] { "Brankar_L_tycka_aa", "Brankar_L_tycka_aa", "Brankar_L_ruka_aa" }, new[] { 0.5f, 0.5f, 0.5f }, new[] { 0.05f, 0.05f, 0.05f },
									GoalSector.SwitchType.Position));

		goalSectors.Add(new GoalSector(goalZones[4], new[] { "Brankar_S_trup_aa" }, new[] { 0.5f }, new[] { 0.05f },
									GoalSector.SwitchType.None
									));

		goalSectors.Add(new GoalSector(goalZones[5], new[] { "Brankar_R_ruka_aa", "Brankar_R_tycka_aa", "Brankar_R_tycka_aa" }, new[] { 0.5f, 0.5f, 0.5f }, new[] { 0.05f, 0.05f, 0.05f },
									GoalSector.SwitchType.Position));

		goalSectors.Add(new GoalSector(goalZones[6], new[] { "Brankar_L_roh_aa", "Brankar_L_roh_aa", "Brankar_L_noha_aa" }, new[] { 0.55f, 0.55f, 0.55f }, new[] { 0.05f, 0.05f, -1f },
									GoalSector.SwitchType.Position));

		goalSectors.Add(new GoalSector(goalZones[7], new[] { "Brankar_S_nohy_aa", "Brankar_S_nohy_aa", "Brankar_S_nohy_aa" }, new[] { 0.45f, 0.45f, 0.45f }, new[] { -1f, -1f, -1f },
									GoalSector.SwitchType.Position));

		goalSectors.Add(new GoalSector(goalZones[8], new[] { "Brankar_R_noha_aa", "Brankar_R_roh_aa", "Brankar_R_roh_aa" }, new[] { 0.55f, 0.55f, 0.55f }, new[] { 0.05f, -1f, -1f },
									GoalSector.SwitchType.Position));

		return goalSectors;

	}

}
