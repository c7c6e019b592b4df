/*
 * Builds a grid of level buttons, one per score level of the current place, each time this object
 * is enabled, and destroys them on disable. Levels unlock in order, and a locked level gets no
 * click handler unless Globals.LEVEL_UNLOCK is set. A click raises BeginLevelButtonClicked with
 * the level's zero-based index. ResetPanelPosition only sets a flag; the panel is reset on the
 * next enable, after one fixed update.
 */
using System;
using System.Collections;
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;
using UnitySharedLibrary.Global;
using UnityEngine;

public class NGUILevels : MonoBehaviour
{
    public Transform ClippedViewPanel;
    public Transform Grid;
    public GameObject levelPrefab;

    private GameObject[] levels;
    /// <summary>
    /// Set by ResetPanelPosition and cleared on the next OnEnable once the reset coroutine has
    /// started.
    /// </summary>
    private bool _scheduleReset;

    public UIAtlas LevelsAtlas { get; set; }

    private void OnEnable()
    {
        if (_scheduleReset)
        {
            StartCoroutine(ResetPanelPositionCoroutine());
            _scheduleReset = false;
        }
        
        var currentPlace = Singleton<PlaceSwitcher>.Instance.CurrentPlace;
        MyLogger.Info(string.Format("Loading disponible levels for place '{0}'", currentPlace));
        var scoreLevelsForSelectedPlace = Singleton<PlaceSwitcher>.Instance.playerCharacter.Score.GetScoreLevelsForPlace(currentPlace);

        levels = new GameObject[scoreLevelsForSelectedPlace.Count];

        var isNextLocked = false;

        for (int i = 0; i < scoreLevelsForSelectedPlace.Count; i++)
        {
            var levelGo = (GameObject) Instantiate(levelPrefab);
            levelGo.transform.parent = Grid;
            levelGo.transform.localScale = new Vector3(2, 2, 2);
            // Six tiles per row. For i = 7, row = 1 and indexInRow = 1, so the tile is placed at
            // (440, 0).
            var indexInRow = i%6;
            var row = i/6;
            levelGo.transform.localPosition = new Vector3(220f + 220*indexInRow, 200f - 200*row, 0);
            var level = levelGo.GetComponent<NGUILevel>();

            var scorePlace = scoreLevelsForSelectedPlace[i];
            level.Stars.ShowStars(scorePlace.Stars);
            level.StarsBackground.ShowStars(5);

            int levelNumber = i + 1;
            level.name = "NGUILevel" + levelNumber;
            level.LevelNameLabel.text = "Level " + levelNumber;
            if (LevelsAtlas != null)
            {
                level.FramePhoto.atlas = LevelsAtlas;
                // Pads the number to two digits, so level 7 uses "lvl07" and level 12 uses
                // "lvl12".
                level.FramePhoto.spriteName = levelNumber < 10 ? "lvl0" + levelNumber : "lvl" + levelNumber;
                level.FramePhoto.enabled = true;
            }

            // A fresh copy for each pass, so each click handler captures its own index rather than
            // the shared loop variable.
            int indexOfLevel = i;

            // isNextLocked reflects only earlier levels, so the first level is never locked.
            if (!isNextLocked || Globals.LEVEL_UNLOCK)
            level.GetComponent<NguiSimpleButton>().ButtonClicked += () =>
                                           {
                                               if (BeginLevelButtonClicked != null) BeginLevelButtonClicked(indexOfLevel);
                                           };

            level.SetLock(isNextLocked);

            // Once set, the flag stays true for the rest of the loop. A single earlier level below
            // the star minimum locks every later level, whatever stars those later levels have.
            if (scorePlace.Stars < Globals.MIN_STARS_TO_CONTINUE)
            {
                isNextLocked = true;
            }

            levels[i] = levelGo;
        }
    }

    private IEnumerator ResetPanelPositionCoroutine()
    {
        yield return new WaitForFixedUpdate();
        ClippedViewPanel.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    public void ResetPanelPosition()
    {
        _scheduleReset = true;
    }

    private void OnDisable()
    {
        MyLogger.Info("Destroying all ngui level buttons");
        // Destroys every tile built by the last OnEnable; the next enable builds a new set.
        foreach (var go in levels)
        {
            DestroyObject(go);
        }
    }

    /// <summary>
    /// Receives the zero-based index of the clicked level.
    /// </summary>
    public event Action<int> BeginLevelButtonClicked;
}
