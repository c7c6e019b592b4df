/*
 * Swaps an intact object for one of several pre-built broken variants when a ball hits it hard
 * enough, and knocks loose the hit piece and, if configured, its neighbours. The first child is
 * the intact object; its BreakableTrigger children report hits to BreakObject with a part index
 * and the impact speed. Awake builds the variants once at the intact object's pose, and the first
 * qualifying hit picks one at random. Reset restores the parts and re-enables the intact object
 * and its triggers.
 */
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;
using UnitySharedLibrary.Utils;
using Object = UnityEngine.Object;

public class Breakable : MonoBehaviour
{
    /// <summary>
    /// Decides which other parts break along with the hit one: those whose index is greater
    /// (HigherIndex) or smaller (LowerIndex) than the hit part's index.
    /// </summary>
    public enum ConnectionTypes
    {
        None,
        HigherIndex,
        LowerIndex
    }

    public GameObject[] brokenObjects;
    public ConnectionTypes connectionType;

    private GameObject mainObject;
    private PlaceInScene mainObjectPlaceInScene;

    private GameObject[] brokenInstances;

    private GameObject chosenBrokenInstance;

    //jen pokud je breakForce 0, rozbije se jakkoliv
    public float breakForce = 5f;

    void Awake()
    {
        // The intact object must be child 0. Broken instances are parented here afterwards, so
        // they come after it.
        mainObject = transform.GetChild(0).gameObject;
        mainObjectPlaceInScene = new PlaceInScene(mainObject.transform.position, mainObject.transform.rotation);

        BreakableTrigger[] triggers = mainObject.GetComponentsInChildren<BreakableTrigger>();
        foreach (BreakableTrigger trigger in triggers)
        {
            trigger.BreakableNode = this;
        }

        brokenInstances = new GameObject[brokenObjects.Length];
        for (int i = 0; i < brokenObjects.Length; i++)
        {
            brokenInstances[i] = (GameObject)Instantiate(brokenObjects[i], mainObjectPlaceInScene.position, mainObjectPlaceInScene.rotation);
            brokenInstances[i].transform.parent = transform;
            brokenInstances[i].transform.localScale = mainObject.transform.localScale;
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < brokenObjects.Length; i++)
        {
            brokenInstances[i].SetActive(false);
        }
    }

    public void Reset()
    {
        if (chosenBrokenInstance != null)
        {
            MovingBreakablePart[] movingParts = chosenBrokenInstance.GetComponentsInChildren<MovingBreakablePart>();
            foreach (MovingBreakablePart movingPart in movingParts)
            {
                movingPart.Reset();
            }
        }

        chosenBrokenInstance = null;

        mainObject.SetActive(true);

        BreakableTrigger[] triggers = mainObject.GetComponentsInChildren<BreakableTrigger>();
        foreach (BreakableTrigger trigger in triggers)
        {
            trigger.Reset();
        }

        mainObject.renderer.enabled = true;
        mainObject.collider.enabled = true;
    }

    public void BreakObject(int partIndex, float force)
    {
        // A breakForce of 0 makes any hit break the object. Otherwise the speed must exceed it:
        // 5.2 breaks at the default of 5, and 5.0 does not.
        if (breakForce == 0f || force > breakForce)
        {

            if (chosenBrokenInstance == null)
            {
                mainObject.renderer.enabled = false;
                mainObject.collider.enabled = false;

                // With int bounds, Random.Range excludes the maximum, so i runs from 0 to the
                // variant count minus one. With no variants, the indexing below throws.
                int i = Random.Range(0, brokenInstances.Length);
                MyLogger.Info(string.Format("Breaking main object, switching to broken variant index '{0}'", i));

                chosenBrokenInstance = brokenInstances[i];
                chosenBrokenInstance.SetActive(true);
            }

            MovingBreakablePart[] movingParts = chosenBrokenInstance.GetComponentsInChildren<MovingBreakablePart>();

            // hitIndex stays 0 when no part matches. A part index of 0 also counts as no hit, so
            // both connection passes are skipped.
            int hitIndex = 0;
            foreach (MovingBreakablePart part in movingParts)
            {
                if (part.IsPointInside(partIndex))
                {
                    MyLogger.Info(string.Format("Breaking part '{0}'", part.name));
                    hitIndex = part.partIndex;
                    part.Hit(force);
                }
            }

            //breakne chodrogn kabli (podle partindexu)

            if (connectionType != ConnectionTypes.None && hitIndex > 0)
            {
                foreach (MovingBreakablePart part in movingParts)
                {
                    // Example: with HigherIndex and a hit on part 2, parts 3 and 4 are also hit
                    // with the same force, while parts 0 to 2 are not hit again.
                    bool connected = connectionType == ConnectionTypes.HigherIndex
                                         ? part.partIndex > hitIndex
                                         : part.partIndex < hitIndex;
                    if (connected)
                    {
                        MyLogger.Info(string.Format("Breaking also connected part '{0}'", part.name));
                        part.Hit(force);
                    }
                }
            }

            // a spoustu triggeru

            if (connectionType != ConnectionTypes.None && hitIndex > 0)
            {
                // The matching triggers on the intact object are switched off too, so later ball
                // contacts there report nothing for parts already knocked loose.
                BreakableTrigger[] triggers = mainObject.GetComponentsInChildren<BreakableTrigger>();
                foreach (BreakableTrigger trigger in triggers)
                {
                    bool connected = connectionType == ConnectionTypes.HigherIndex
                                         ? trigger.partIndex > hitIndex
                                         : trigger.partIndex < hitIndex;
                    if (connected)
                    {
                        MyLogger.Info(string.Format("Setting as triggered also connected part '{0}'", trigger.name));
                        trigger.SetTriggered();
                    }
                }
            }
        }
    }
}
