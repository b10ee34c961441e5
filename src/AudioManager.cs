/*
 * Component with no behaviour: its Start and Update hooks are empty.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
