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
        // Rotates by angle degrees around axis every frame, so the speed depends on frame rate.
        transform.RotateAround(axis, angle);
    }
}
