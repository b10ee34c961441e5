using UnityEngine;
using UnityEngine.AI;

public class PoliceCarAI : MonoBehaviour
{
    // Set by GameManager: the player on foot or the car it drives.
    public GameObject FollowTarget;

    public bool isPlayerDown;

    private NavMeshAgent navagent;

    void Start()
    {
        navagent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (GameManager.instance.isCrimeHappend())
        {
            navagent.SetDestination(FollowTarget.transform.position);
        }
    }
}
