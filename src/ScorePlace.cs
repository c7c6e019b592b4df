/*
 * Serializable per-level result that Score stores and sorts.
 */
using System;

[System.Serializable]
public class ScorePlace : IComparable<ScorePlace> {
	[SerializeThis]
	private float points;
	[SerializeThis]
	private int stars;
	[SerializeThis]
	private int goals;
	[SerializeThis]
	private int bonuses;
	[SerializeThis]
	private int levelIndex;

	/// <summary>
	/// Explicit IComparable lets List.Sort order records by level index.
	/// </summary>
	int IComparable<ScorePlace>.CompareTo(ScorePlace obj) {
		return levelIndex.CompareTo(obj.LevelIndex);
	}

	public int Goals {
		get {
			return goals;
		}
		set { goals = value; }
	}

	public int Bonuses {
		get {
			return bonuses;
		}
		set { bonuses = value; }
	}

	public float Points {
		get {
			return points;
		}
		set { points = value; }
	}

	public int Stars {
		get {
			return stars;
		}
		set { stars = value; }
	}

	public int LevelIndex {
		get {
			return levelIndex;
		}
		set { levelIndex = value; }
	}
}
