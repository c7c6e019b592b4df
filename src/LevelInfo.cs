/*
 * Tallies one level run: attempts, goals, bonuses, points and star ratings derived from a
 * PlaceRating. The start time is fixed at construction for CurrentLevelTime. TransformToScorePlace
 * turns the totals into the record that Score stores.
 */
using System.Collections.Generic;
using Assets.Scripts.Ball;
using UnityEngine;

public class LevelInfo {
	private int attemptsMade;
	private int goalsMade;
	private int bonusesMade;
	private float points;
	private int avgRating;
	private int _totalRating;
	private readonly List<IBallScoringInfo> ballScoringInfos;
	private float _timeStarted;

	public LevelInfo() {
		attemptsMade = 0;
		goalsMade = 0;
		bonusesMade = 0;
		points = 0f;
		avgRating = 0;
		ballScoringInfos = new List<IBallScoringInfo>();
		HighScoreAchieved = false;
		_timeStarted = Time.time;
	}

	public bool HighScoreAchieved { get; set; }

	public float CurrentLevelTime { get { return Time.time - _timeStarted; } }

	public void IncreaseAttemptsMade() {
		attemptsMade++;
	}

	public void IncreaseGoalsMade() {
		goalsMade++;
	}

	public void AddBallScoringInfo(IBallScoringInfo ballScoringInfo, PlaceRating placeRating) {
		ballScoringInfos.Add(ballScoringInfo);
		points += ballScoringInfo.CalculatePoints();
		// The average is computed from the accumulated points and the current attemptsMade, so it
		// depends on when IncreaseAttemptsMade is called.
		avgRating = placeRating.CountAvgStarsNumber(points, attemptsMade);
		_totalRating = placeRating.CountStarsNumber(points);
	}

	public int GetAvgRatingMadeForOneAttempt(IBallScoringInfo ballScoringInfo, PlaceRating placeRating) {
		return placeRating.CountAvgStarsNumber(ballScoringInfo.CalculatePoints(), 1);
	}

	public void UpdateBallScoringInfo(IBallScoringInfo ballScoringInfo, PlaceRating placeRating) {
		var scoringType = ballScoringInfo.GetScoringType();
		// Continuous scoring types replace the points with the info's own total instead of adding;
		// other types leave everything unchanged.
		if (scoringType == ScoringType.Continuous || scoringType == ScoringType.ContinuousCans) {
			points = ballScoringInfo.CalculatePoints();
			avgRating = placeRating.CountStarsNumber(points);
		}
	}

	public void IncreaseBonusesMade() {
		bonusesMade++;
	}

	/// <summary>
	/// Counters and the stored scoring infos are kept.
	/// </summary>
	public void ResetPointsAndRating() {
		points = 0f;
		avgRating = 0;
		_totalRating = 0;
	}

	public int AttemptsMade { get { return attemptsMade; } }

	public int GoalsMade { get { return goalsMade; } }

	public float PointsMade { get { return points; } }

	[System.Obsolete("Slouzi jenom k rychlejsimu nastaveni score pro testovani, jinak nepouzivat!!!")]
	public void HackPoints(float pointsValue, PlaceRating placeRating) {
		points += pointsValue;
		_totalRating = placeRating.CountStarsNumber(points);
	}

	public int AvgRatingMade { get { return avgRating; } }

	public int TotalRatingMade { get { return _totalRating; } }

	public ScorePlace TransformToScorePlace(PlaceRating placeRating) {
		// Stars are recomputed from points, and LevelIndex stays 0 until Score.UpdateScorePlace
		// sets it.
		return new ScorePlace {
				Points = points,
				Stars = placeRating.CountStarsNumber(points),
				Goals = goalsMade,
				Bonuses = bonusesMade
			};
	}
}
