/*
 * Keeps one ScorePlace record per level, keyed by LevelKey, and persists the whole map as a base64
 * string in both CustomPrefs and ObscuredPrefs. On construction it loads a saved map for each
 * given name. AddScorePlaces and UpdateScorePlace change the map in memory, and only
 * AddScorePlaces also saves. The query methods sum or filter the same map by place hash or across
 * every level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Global;
using CodeStage.AntiCheat.ObscuredTypes;
using Serialization;
using UnityEngine;

namespace Assets.Scripts.Game.Score
{
	using System.Linq;

	/// <summary>
	/// Identifies a level by two hashes: the level hash alone decides Equals and GetHashCode, while
	/// the place hash lets Score group levels by place.
	/// </summary>
	[Serializable]
	public struct LevelKey {
		[SerializeThis]
		private int _placeHash;
		[SerializeThis]
		private int _levelHash;

		public bool Equals(LevelKey other) {
			return _levelHash == other._levelHash;
		}

		public override int GetHashCode() {
			return _levelHash;
		}

		public int PlaceHash {
			get {
				return _placeHash;
			}
			set { _placeHash = value; }
		}

		public int LevelHash {
			get {
				return _levelHash;
			}
			set { _levelHash = value; }
		}
	}

	public class Score {

		private readonly List<string> _levelNames;
		/// <summary>
		/// Replaced as a whole whenever a load finds saved data, so outside code should not hold on
		/// to this instance.
		/// </summary>
		private Dictionary<LevelKey, ScorePlace> _mapScorePlaces;

		public Score(List<string> levelNames) {
			_mapScorePlaces = new Dictionary<LevelKey, ScorePlace>();
			
			_levelNames = levelNames;
			// Each load can overwrite the map, so the last name in the list that has saved data
			// wins, and names with no data leave the map unchanged.
			foreach (var levelName in _levelNames) {
				LoadHighScore(levelName);
			}
		}

		/// <summary>
		/// Existing entries are left untouched, so their points survive, and the map is saved even
		/// when nothing was added.
		/// </summary>
		public void AddScorePlaces(Level[] levels) {
			foreach (var level in levels) {
				if (!_mapScorePlaces.ContainsKey(level.LevelKey)) {
					MyLogger.Info(string.Format("Adding place '{0}'", level.name));
					_mapScorePlaces.Add(level.LevelKey, new ScorePlace { LevelIndex = level.Index });
				}
			}
			SaveHighScore();
		}

		public void UpdateScorePlace(Level level, ScorePlace scorePlace) {
			if (_mapScorePlaces.ContainsKey(level.LevelKey)) {
				_mapScorePlaces.Remove(level.LevelKey);
				// Sets LevelIndex on the caller's object itself. The map is not saved here, and an
				// unknown level is only logged, never added.
				scorePlace.LevelIndex = level.Index;
				_mapScorePlaces.Add(level.LevelKey, scorePlace);
			} else {
				MyLogger.Warning(string.Format("Level '{0}' is not present in dictionary", level));
			}
		}

		public void SaveHighScore() {
			// Writes only when the name list contains "ALL", and always under the single key
			// "highscore_ALL".
			if (_levelNames.Contains("ALL")) {
				MyLogger.Info("Saving highscore to drive.");
				MemoryStream stream = new MemoryStream();
				UnitySerializer.Serialize(_mapScorePlaces, stream);
				var serializedMapScorePlaces = Convert.ToBase64String(stream.ToArray());

				ObscuredPrefs.SetString("highscore_ALL", serializedMapScorePlaces);
				ObscuredPrefs.Save();

				CustomPrefs.SetString("highscore_ALL", serializedMapScorePlaces);
				CustomPrefs.Save();
			} else {
				MyLogger.Warning(string.Format("Spatny nazev sceny '{0}', soubor neni evidovan pro uchovavani score.", "ALL"));
			}
		}

		private void LoadHighScore(string levelName) {
			string serializedMapScorePlacesCustom = CustomPrefs.GetString("highscore_" + levelName);
			// CustomPrefs is read first. If it is empty, the ObscuredPrefs copy is used as it is.
			if (string.IsNullOrEmpty(serializedMapScorePlacesCustom)) {
				string serializedMapScorePlacesObscured = ObscuredPrefs.GetString("highscore_" + levelName);
				if (!string.IsNullOrEmpty(serializedMapScorePlacesObscured)) {
					var mapScorePlacesObscured = Convert.FromBase64String(serializedMapScorePlacesObscured);
					MemoryStream memoryStreamObscured = new MemoryStream(mapScorePlacesObscured);
					_mapScorePlaces = UnitySerializer.Deserialize<Dictionary<LevelKey, ScorePlace>>(memoryStreamObscured);
				}
			} else {
				// Synchronizace bodů.
				var mapScorePlacesCustom = Convert.FromBase64String(serializedMapScorePlacesCustom);
				MemoryStream memoryStreamCustom = new MemoryStream(mapScorePlacesCustom);
				Dictionary<LevelKey, ScorePlace> mapScorePlacesCustomDictionary =
					UnitySerializer.Deserialize<Dictionary<LevelKey, ScorePlace>>(memoryStreamCustom);

				var serializedMapScorePlacesObscured = ObscuredPrefs.GetString("highscore_" + levelName);
				if (!string.IsNullOrEmpty(serializedMapScorePlacesObscured)) {
					var mapScorePlacesObscured = Convert.FromBase64String(serializedMapScorePlacesObscured);
					MemoryStream memoryStreamObscured = new MemoryStream(mapScorePlacesObscured);
					var mapScorePlacesObscuredDictionary =
						UnitySerializer.Deserialize<Dictionary<LevelKey, ScorePlace>>(memoryStreamObscured);

					var pointsCloud = GetTotalScore(mapScorePlacesCustomDictionary);
					MyLogger.Info("iCloud:" + pointsCloud);
					var pointsPrefs = GetTotalScore(mapScorePlacesObscuredDictionary);
					MyLogger.Info("pPrefs:" + pointsPrefs);

					// With both copies present, the one with more total points is kept; on a tie,
					// such as 1200 against 1200, the ObscuredPrefs copy wins.
					_mapScorePlaces = pointsCloud > pointsPrefs ? mapScorePlacesCustomDictionary : mapScorePlacesObscuredDictionary;
				} else {
					_mapScorePlaces = mapScorePlacesCustomDictionary;
				}
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException for a level that AddScorePlaces has not registered.
		/// </summary>
		public ScorePlace GetScorePlace(Level level) {
			return _mapScorePlaces[level.LevelKey];
		}

		public List<ScorePlace> GetScoreLevelsForPlace(Place place) {
			var listScorePlaces = new List<ScorePlace>();
			foreach (var kvp in _mapScorePlaces) {
				if (kvp.Key.PlaceHash == place.GetHashCode()) {
					listScorePlaces.Add(kvp.Value);
				}
			}
			// Orders by LevelIndex through ScorePlace's CompareTo.
			listScorePlaces.Sort();
			return listScorePlaces;
		}

		public ScorePlace GetCumulativeScorePlaceForLevelsForPlace(Place place) {
			var listScorePlaces = new List<ScorePlace>();
			foreach (var kvp in _mapScorePlaces) {
				var scoreLevelKey = kvp.Key;
				if (scoreLevelKey.PlaceHash == place.GetHashCode()) {
					listScorePlaces.Add(kvp.Value);
				}
			}
			// A place with no stored levels yields a ScorePlace with all totals zero.
			var points = 0f;
			var stars = 0;
			var goals = 0;
			var bonuses = 0;
			foreach (var scorePlace in listScorePlaces) {
				points += scorePlace.Points;
				stars += scorePlace.Stars;
				goals += scorePlace.Goals;
				bonuses += scorePlace.Bonuses;
			}
			return new ScorePlace { Points = points, Stars = stars, Goals = goals, Bonuses = bonuses };
		}

		public bool IsPlaceSuccessfullyCompleted(Place place) {
			var listScorePlaces = new List<ScorePlace>();
			foreach (var kvp in _mapScorePlaces) {
				var scoreLevelKey = kvp.Key;
				if (scoreLevelKey.PlaceHash == place.GetHashCode()) {
					listScorePlaces.Add(kvp.Value);
				}
			}
			foreach (var scorePlace in listScorePlaces) {
				int stars = scorePlace.Stars;
				if (stars < Globals.MIN_STARS_TO_CONTINUE) {
					return false;
				}
			}
			// False if any level has fewer stars than MIN_STARS_TO_CONTINUE, and also false for a
			// place with no stored levels.
			return listScorePlaces.Count > 0;
		}

		public float GetTotalScore(Dictionary<LevelKey, ScorePlace> mapScorePlaces) {
			var totalScore = 0f;
			foreach (var kvp in mapScorePlaces) {
				totalScore += kvp.Value.Points;
			}
			return totalScore;
		}

		public float GetTotalScore() {
			return GetTotalScore(_mapScorePlaces);
		}

		public int GetTotalRating() {
			int levelsCount = 0;
			int starsCount = 0;
			foreach (var kvp in _mapScorePlaces) {
				levelsCount++;
				starsCount += kvp.Value.Stars;
			}
			if (levelsCount == 0) {
				return 0;
			}
			// Integer division truncates: 7 stars over 3 levels gives 2.
			int avgStars = starsCount/levelsCount;
			return avgStars;
		}
	}
}
