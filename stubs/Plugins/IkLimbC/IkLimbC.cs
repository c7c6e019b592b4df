// Stand-in of the IkLimbC limb IK component: keeps the fields its callers set; no IK is solved.
using UnityEngine;

public class IkLimbC : MonoBehaviour
{
	public float transition;
	public bool returning;
}
