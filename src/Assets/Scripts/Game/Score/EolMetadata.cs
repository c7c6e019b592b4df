/*
 * Carries three display strings, a level name, a score and a rating, set once through the
 * constructor and read-only from outside.
 */
namespace Assets.Scripts.Game.Score
{
	public struct EolMetadata {
		/// <summary>
		/// The chained this() call lets the constructor assign the auto-properties, which a struct
		/// constructor cannot do before every field is assigned.
		/// </summary>
		public EolMetadata(string levelName, string score, string rating) : this() {
			LevelName = levelName;
			Score = score;
			Rating = rating;
		}

		public string LevelName { get; private set; }
		public string Score { get; private set; }
		public string Rating { get; private set; }
	}
}
