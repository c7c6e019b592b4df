/*
 * Holds the tutorials placed under this object and shows them by level, by menu index or from the
 * HUD menu. Awake gathers place and ghost tutorials, including inactive ones, hides them all and
 * maps each one to its level; because Level equality uses place and index, the maps are keyed by
 * those. ShowTutorial marks a level as visited, which ShouldTutorialBeShown reads. Every show
 * records the tutorial that HideLastOpenedTutorial later hides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.FSM;
using Assets.Scripts.GUI.Tutorials;
using Assets.Scripts.Global;
using Assets.Scripts.Places;
using UnitySharedLibrary.Global;
using UnityEngine;

public class NGUITutorials : MonoBehaviour
{
    public GameObject BackgroundSprite;

    private Dictionary<Level, PlaceTutorial> _placeTutorials;
    private Dictionary<Level, GhostTutorial> _ghostTutorials;
    private PlaceTutorial[] _placeTutorialsArray;
    private List<PlaceTutorial> _placeTutorialsPlayableInEpMenuArray;
    private GhostTutorial[] _ghostTutorialsArray;
    private List<Level> _visitedTutorialLevels; 
    private ITutorial _lastOpenedTutorial;

    void Awake()
    {
        _placeTutorials = new Dictionary<Level, PlaceTutorial>();
        _ghostTutorials = new Dictionary<Level, GhostTutorial>();
        _visitedTutorialLevels = new List<Level>();

        _placeTutorialsArray = GetComponentsInChildren<PlaceTutorial>(true);
        // Sorting uses PlaceTutorial's own comparison and fixes the order of the menu list, so
        // menu indexes follow it.
        Array.Sort(_placeTutorialsArray);

        _placeTutorialsPlayableInEpMenuArray = new List<PlaceTutorial>();
        foreach (PlaceTutorial placeTutorial in _placeTutorialsArray)
        {
            if(placeTutorial.Level != null)
                _placeTutorials[placeTutorial.Level] = placeTutorial;
            placeTutorial.gameObject.SetActive(false);
            if(!placeTutorial.IgnoreInEpMenu)
                _placeTutorialsPlayableInEpMenuArray.Add(placeTutorial);
        }

        _ghostTutorialsArray = GetComponentsInChildren<GhostTutorial>(true);
        foreach (GhostTutorial ghostTutorial in _ghostTutorialsArray)
        {
			if (ghostTutorial.Level != null)
			{
				_ghostTutorials[ghostTutorial.Level] = ghostTutorial;
			}
            ghostTutorial.Hide();
        }
    }

    public void ShowBackground()
    {
        BackgroundSprite.SetActive(true);
    }

    public void HideBackground()
    {
        BackgroundSprite.SetActive(false);
    }

    public void ShowTutorialAccordingToIndex(int index)
    {
        // An index at or past the playable count only logs an error and shows nothing. This path
        // activates the object directly and marks no level as visited.
        if (index < _placeTutorialsPlayableInEpMenuArray.Count)
        {
            PlaceTutorial placeTutorial = _placeTutorialsPlayableInEpMenuArray[index];
            placeTutorial.gameObject.SetActive(true);
            _lastOpenedTutorial = placeTutorial;
        }
        else
        {
            MyLogger.Error("Index je mimo rozsah pro pole");
        }
    }

    /// <summary>
    /// Returns true when tutorial for this level was initialized.
    /// </summary>
    public bool ShowTutorial(Level level)
    {
        // Returns false with no side effects when neither map has the level.
        if (NoTutorialForLevel(level))
			return false;

        #region Teacher&Tutorials
        if(!_visitedTutorialLevels.Contains(level))
            _visitedTutorialLevels.Add(level);
        #endregion

        bool providedBySceneTutorial = false;
        ITutorial tutorial;
        if (_placeTutorials.ContainsKey(level))
        {
            tutorial = _placeTutorials[level];
            tutorial.Show();
            _lastOpenedTutorial = tutorial;
            providedBySceneTutorial = true;
        }

        if (_ghostTutorials.ContainsKey(level))
        {
            // When both kinds exist, the place tutorial shows now and the ghost tutorial shows
            // after the next fixed update, at which point it becomes the last opened tutorial.
            if (providedBySceneTutorial)
            {
                StartCoroutine(DelayedGhostPlayVideo(level));
			}
            else
            {
                tutorial = _ghostTutorials[level];
                tutorial.Show();
                _lastOpenedTutorial = tutorial;
            }
        }
        return true;
    }

	private bool NoTutorialForLevel(Level level)
	{
		return !(_placeTutorials.ContainsKey(level) || _ghostTutorials.ContainsKey(level));
	}

    private IEnumerator DelayedGhostPlayVideo(Level level)
    {
        yield return new WaitForFixedUpdate();

        ITutorial tutorial = _ghostTutorials[level];
        tutorial.Show();
        _lastOpenedTutorial = tutorial;
    }

    public void HideLastOpenedTutorial()
    {
        if (_lastOpenedTutorial != null)
            _lastOpenedTutorial.Hide();
    }

    public bool ShouldTutorialBeShown(Level level)
    {
        // True when either map holds the level and ShowTutorial has not yet been called for it.
        return (_placeTutorials != null && _placeTutorials.Count > 0 && _placeTutorials.ContainsKey(level) && !_visitedTutorialLevels.Contains(level)) ||
               (_ghostTutorials != null && _ghostTutorials.Count > 0 && _ghostTutorials.ContainsKey(level) && !_visitedTutorialLevels.Contains(level));
    }

    public int TutorialsCount
    {
        // Counts only the tutorials reachable from the menu, not every place tutorial.
        get { return _placeTutorialsPlayableInEpMenuArray.Count; }
    }

    public void ShowHudMenuTutorial()
    {
        // first check if level has its own tutorial
        bool currentLevelHasntTutorial = NoTutorialForLevel(Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel);
        if (currentLevelHasntTutorial)
        {
            // check if first level is without tutorial
            bool firstLevelHasntTutorial = NoTutorialForLevel(Singleton<PlaceSwitcher>.Instance.CurrentPlace.FirstLevel);
            // first check if it isnt ep01
            if (Application.loadedLevelName == "EP01" || firstLevelHasntTutorial)
            {
                // Shows the first ghost tutorial directly, so at least one ghost tutorial must
                // exist.
                _ghostTutorialsArray[0].Show();
            }
            else
            {
                // Otherwise the first level's tutorial is requested through a state machine
                // message, and the active player state handles it.
                Singleton<PlaceSwitcher>.Instance.playerCharacter.StateMachine.HandleMessage(new Message(MessageType.ShowTutorialForFirstLevel));
            }
        }
        else
        {
            Singleton<PlaceSwitcher>.Instance.playerCharacter.StateMachine.HandleMessage(new Message(MessageType.ShowTutorialForCurrentLevel));   
        }
    }
}
