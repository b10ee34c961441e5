using UnityEngine;

public class LookAtCam : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns this object to face the main camera every frame.
        transform.LookAt(Camera.main.transform);
    }
}
