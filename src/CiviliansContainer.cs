/*
 * Pauses and resumes all civilians under this object by setting isStopped on the NavMeshAgent of
 * each direct child. Agents deeper in the hierarchy are not touched.
 */
using UnityEngine;

public class CiviliansContainer : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void pause()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Children with no agent, or with an inactive or disabled one, are skipped; resuem
            // applies the same check before clearing isStopped.
            if (transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>() && transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>().isActiveAndEnabled)
            {
                transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
                
            }
        }
    }

    public void resuem()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>() && transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>().isActiveAndEnabled)
            {
                transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
            }
        }
    }
}
