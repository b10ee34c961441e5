using UnityEngine;

public class GangsterAiDetection : MonoBehaviour
{
    // Start is called before the first frame update


    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Player") && enabled)
        {
            // The first player to enter arms the parent gangster; the trigger then disables
            // itself, and a disabled one, which still gets the message, ignores it.
            transform.parent.GetComponent<GangsterAiWithGun>().target = col.gameObject;
            transform.parent.GetComponent<GangsterAiWithGun>().isactivateAttack = true;

            this.enabled = false;
        }
    }
}
