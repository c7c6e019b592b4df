/*
 * Empty serializable class with no members or behaviour.
 */
namespace Assets.Scripts.Game.Score
{
	[System.Serializable]
	public class ScoreTestClass {
	}
}
