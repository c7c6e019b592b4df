using Assets.Scripts.Global;
using UnityEngine;

public class BreakableTrigger : MonoBehaviour {

    public int partIndex;
    
    private Breakable breakableNode;

    public bool breakable = true;

    private bool triggered;

    void Awake()
    {
    }

    void OnEnable()
    {
        // Keeps a triggered part's collider off across re-enables until Reset.
        collider.enabled = !triggered;
    }

    public void Reset()
    {
        triggered = false;
        collider.enabled = true;
    }

	void OnCollisionEnter (Collision collision)
	{
	    if (breakable && collision.collider.CompareTag("Ball"))
	    {
	        // The relative speed of impact is used as the force compared with
	        // Breakable.breakForce.
	        float force = collision.relativeVelocity.magnitude;

            MyLogger.Info(string.Format("Breakable object hit, triggering with force '{0}'", force));

            MyLogger.Info("Collision points: " + collision.contacts.Length);

            breakableNode.BreakObject(partIndex, force);
            // Disabled even when the force was too small to break, so each trigger gets one chance
            // until Reset.
            SetTriggered();
        }
	}

    /// <summary>
    /// Kvuli tomu, ze se nepohodlne vypina collider (nejde mezi OnTriggerEnter volat rekurzivni Reset, protoze se na konci spousti enable a to by ho opet zapnulo)
    /// </summary>

    public void SetTriggered()
    {
        collider.enabled = false;
        triggered = true;
    }

    public Breakable BreakableNode
    {
        set { breakableNode = value; }
    }

    public int PartIndex
    {
        get { return partIndex; }
    }
}
