/*
 * Each IK pass, sets the Animator's look-at weights and aims at lookAtObj when one is assigned; if
 * the component is not enabled, the weight is zeroed instead.
 */
using Assets.Scripts.Global;
using UnityEngine;

[RequireComponent(typeof(Animator))]
internal class MecanimHeadLookController : MonoBehaviour
{
    public Transform lookAtObj;
    private Animator animator;
    public float lookAtWeight = 1.0f;
    
    private void Awake()
    {
        this.animator = GetComponent<Animator>();
    }

    void OnAnimatorIK(int layerIndex)
    {
        if (enabled)
        {
            // Arguments are the overall weight, then body 0.3, head 0.6, eyes 1 and clamp 0.5.
            this.animator.SetLookAtWeight(this.lookAtWeight, 0.3f, 0.6f, 1, 0.5f);
            
            if (lookAtObj != null)
            {
                MyLogger.Info("Setting IK");
                this.animator.SetLookAtPosition(this.lookAtObj.position);
            }
        }
        else
        {
            this.animator.SetLookAtWeight(0.0f);
        }
    }
}
