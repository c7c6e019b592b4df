/*
 * A knockable can that reports being tipped over. Each frame, Update checks whether the can lies
 * roughly on its side and raises CanWasPutDown once per enable. Resting contact with the floor
 * puts its rigidbody to sleep once it is nearly still. MarkAsHit starts the lightness fade in
 * CanMarkShaderAnimation, and OnEnable removes any fade, clears completion and restores the
 * original material.
 */
using UnityEngine;

public class Can : MonoBehaviour
{
	[SerializeField]
	private bool completed = false;
	
	private Vector3 _originalEuler;
	private Material _originalMaterial;

    public event System.Action<Can> CanWasPutDown;

    void Awake()
    {
        _originalMaterial = renderer.sharedMaterial;
    }

	void OnEnable()
	{
		var animationAttached = GetComponent<Assets.Scripts.Minigames.Cans.CanMarkShaderAnimation>();
        // Removing a leftover fade first stops it from swapping the mark material back in after
        // the restore below.
        if (animationAttached != null) Destroy(animationAttached);
		
		completed = false;
		
		_originalEuler = transform.localEulerAngles;
		
		renderer.sharedMaterial = _originalMaterial;
	}
	
	 void OnCollisionStay(Collision collisionInfo)
    {
        var otherCollider = collisionInfo.collider;
        if (otherCollider.CompareTag("Floor") || otherCollider.CompareTag("HighFriction"))
        {
            // All three velocity components must be under 0.025 before the can is forced to sleep,
            // which stops slow jitter while it rests.
            if (Mathf.Abs(rigidbody.velocity.x) < .025f)
            {
                if (Mathf.Abs(rigidbody.velocity.y) < .025f)
                {
                    if (Mathf.Abs(rigidbody.velocity.z) < .025f)
                    {
                        rigidbody.Sleep();
                    }
                }
            }
        }
    }

    void Update()
    {
        var euler = transform.eulerAngles;

        if (!completed)
        {
            // Counts as put down when world X or Z rotation is within 40 degrees of 90 or 270,
            // meaning the can lies on its side; for example, x=85 fires, while x=20 or x=180 does
            // not.
            if ((euler.x > 50f && euler.x < 130f) ||
                (euler.x > 230f && euler.x < 310f) ||
                (euler.z > 50f && euler.z < 130f) ||
                (euler.z > 230f && euler.z < 310f))
            {
                completed = true;

                if (CanWasPutDown != null)
                    CanWasPutDown(this);
            }
        }
    }
	
	public void MarkAsHit(Material markMaterial)
	{
		var markMaterialAnimator = gameObject.AddComponent<Assets.Scripts.Minigames.Cans.CanMarkShaderAnimation>();
		markMaterialAnimator.MarkMaterial = markMaterial;
	}
}
