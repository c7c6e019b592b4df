/*
 * A targets level where clothes hang on ropes. Prepare collects the ClothesRope components under
 * the level's obstacles, subscribes to their two events and shows the clothes count one frame
 * later. The first shot starts or reverses rope movement on flagged ropes. Once no rope has all
 * its clothes active, the handler records the balls left (only when no clothes were missed) and
 * unsubscribes. A named coroutine then waits two seconds and switches the panel to
 * StrikedBallPanelState.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Global;
using Assets.Scripts.Minigames.Clothes;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Global;

public class ClothesPlace : TargetsPlace
{
    /// <summary>
    /// Starts empty because Place.Start calls Clean before any Prepare, so the unsubscribe loop
    /// runs over nothing.
    /// </summary>
    private ClothesRope[] _clothesRopes = new ClothesRope[0];
    
    public override void Prepare()
    {
        base.Prepare();

        _clothesRopes = CurrentLevel.Obstacles.GetComponentsInChildren<ClothesRope>(true);

        ActivateRopeEventTriggers();

        // Stops an end-of-game coroutine left from an earlier run; stopping by name matches the
        // name used to start it.
        StopCoroutine("AllClothesGoneEog");
        StartCoroutine(DelayedClothesRopeOnClothsCountChanged());
    }

    /// <summary>
    /// First frame some cloths may be disabled... De-facto this is to wait one frame
    /// </summary>
    private IEnumerator DelayedClothesRopeOnClothsCountChanged()
    {
        yield return new UnityEngine.WaitForEndOfFrame();
        ClothesRopeOnClothsCountChanged();
    }

    public override void AttemptStarted(int numAttemptsMade)
    {
        base.AttemptStarted(numAttemptsMade);

        // numAttemptsMade is zero only for the first shot, so rope start and reversal happen once
        // per level.
        if (numAttemptsMade == 0)
        {
            //Start moving of rope when first shot is done
            foreach (ClothesRope clothesRope in _clothesRopes)
            {
                if (clothesRope.StartMovementWithFirstShot)
                {
                    clothesRope.MovementStarted = true;
                }

                if (clothesRope.ReverseMovementWithFirstShot)
                {
                    clothesRope.ReverseDirectionOfMovement();
                }
            }
        }
    }

    public override void Clean()
    {
        base.Clean();
        DeactivateRopeEventTriggers();
    }

    private void ClothesOnRopeDisappeared(UnityEngine.GameObject sender)
    {
        MyLogger.Info("All clothes from rope disappeared", sender);
        // Fires only when every rope reports that it no longer has all its clothes active.
        if (_clothesRopes.All(clothesRope => !clothesRope.HasAllClothesActive))
        {
            MyLogger.Info("All clothes from all ropes are gone", gameObject);
            int missedClothes = 0;
            foreach (ClothesRope rope in _clothesRopes)
            {
                missedClothes += rope.MissedClothesCount;
            }

            // ballsLeft is stored only if the missed counts sum to zero; ropes missing 0 and 1
            // clothes give 1, so it is skipped.
            if (missedClothes == 0)
            {
                UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.BallController.ScoringInfo.SetParam("ballsLeft",
                UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.GetActualBallsLeft());
            }
            StartCoroutine("AllClothesGoneEog");
            // Removing the handlers keeps later rope events from restarting the end coroutine or
            // rewriting the count.
            DeactivateRopeEventTriggers();
        }
    }

    private void ClothesRopeOnClothsCountChanged()
    {
        int clothesCount = 0;
        foreach (ClothesRope clothesRope in _clothesRopes)
        {
            // The shown count is the sum over ropes; ropes with 2 and 3 left display "5 clothes
            // left".
            clothesCount += clothesRope.LeftClothesCount;
        }

        OnClothesCountUpdated(clothesCount);
    }

    private void ActivateRopeEventTriggers() 
    {
        foreach (ClothesRope clothesRope in _clothesRopes)
        {
            clothesRope.AllClothsDeactivated += ClothesOnRopeDisappeared;
            clothesRope.ClothsCountChanged += ClothesRopeOnClothsCountChanged;
        }
    }

    private void DeactivateRopeEventTriggers()
    {
        foreach (ClothesRope clothesRope in _clothesRopes)
        {
            clothesRope.AllClothsDeactivated -= ClothesOnRopeDisappeared;
            clothesRope.ClothsCountChanged -= ClothesRopeOnClothsCountChanged;
        }
    }

    /// <summary>
    /// Allow the last clothes object to move (to rope's end) then EOG
    /// </summary>
    internal IEnumerator AllClothesGoneEog()
    {
        yield return new UnityEngine.WaitForSeconds(2f);
        PlaceSwitcher.Instance.PanelMove.StateMachine.ChangeState(new StrikedBallPanelState(string.Empty));
    }

    private void OnClothesCountUpdated(int clothesLeft)
    {
        // Always uses the plural "clothes".
        GUISwitcher.Instance.ShowAdditionalLevelInfo(string.Format("{0} {1} left", clothesLeft, "clothes"));
    }
}
