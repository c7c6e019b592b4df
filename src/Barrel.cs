using UnityEngine;

/// <summary>
/// Skript prirazeny jednotlivym soudkum pri simulaci. Pokud je detekovan dotyk akce soudku s kolizni plochou, je podnikana akce deaktivace pro setrveni na miste.
/// </summary>
public class Barrel : MonoBehaviour {
    public float RestRange = 0.015f;

    void OnEnable()
    {
    }

    /// <summary>
    /// The rigidbody is put to sleep only while touching a "Floor"-tagged collider and only when
    /// every velocity axis is below RestRange. With the default, for example, 0.01 on each axis
    /// sleeps but 0.02 on any axis does not.
    /// </summary>
    void OnCollisionStay(Collision collisionInfo)
    {
        //Pokud je soudek dotykem s kolizni plochou a jeho linearni rychlost v ose x,y,z je mensi jak hranicni, rigidbody soudku je deaktivovan pro setrvani na miste.
        if (collisionInfo.collider.CompareTag("Floor"))
        {
            if (Mathf.Abs(rigidbody.velocity.x) < RestRange)
            {
                if (Mathf.Abs(rigidbody.velocity.y) < RestRange)
                {
                    if (Mathf.Abs(rigidbody.velocity.z) < RestRange)
                    {
                        rigidbody.Sleep();
                    }
                }
            }
        }
    }
}
