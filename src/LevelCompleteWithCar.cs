using UnityEngine;

public class LevelCompleteWithCar : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }



    private void OnTriggerEnter(Collider col)
    {
        // Only the player's car completes this goal; an on-foot player does not.
        if (col.CompareTag("PlayerCar"))
            GameManager.instance.GameComplete();
    }
}
