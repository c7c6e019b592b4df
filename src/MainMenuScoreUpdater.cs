/*
 * On each enable, shows the game manager's total score followed by " points", or "0 points" when
 * there is no score.
 */
using UnityEngine;
using Score = Assets.Scripts.Game.Score.Score;

public class MainMenuScoreUpdater : MonoBehaviour
{
    public UILabel scoreEp01;

    private void OnEnable()
    {
        if (GameMgr.Instance.Score != null)
        {
            scoreEp01.text = GameMgr.Instance.Score.GetTotalScore() + " points";
        }
        else
        {
            scoreEp01.text = "0 points";
        }
    }
}
