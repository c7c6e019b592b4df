// Stand-in of the HeadLookController plug-in: only referenced as a field type by its callers; no head turning.
using UnityEngine;

public class HeadLookController : MonoBehaviour
{
}
