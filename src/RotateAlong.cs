using UnityEngine;

public class RotateAlong : MonoBehaviour
{
    public Transform obj;
    public Vector3 axis;
    public float angle;
    
    void Start()
    {
        
    }

    void Update()
    {
        // Rotates by angle degrees a second around axis, whatever the frame rate.
        transform.RotateAround(axis, angle * Time.deltaTime);
    }
}
