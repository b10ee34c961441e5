/*
 * Replaces this object with the ragdoll prefab: activatingRagdoll spawns the prefab at the same
 * position and rotation, then destroys this object.
 */
using UnityEngine;

public class ActivateRagDoll : MonoBehaviour
{
    public GameObject _ragdoll;

    void Start()
    {

    }

    public void activatingRagdoll()
    {
        Debug.Log("11111111");
        Instantiate(_ragdoll, transform.position, transform.rotation);
        Destroy(gameObject);
    }

}
