/*
 * Switches between two sets of city objects and restarts the traffic. ActivateCity1 turns city1 on
 * and city2 off when given true, and the reverse when given false. setTrafficToInitialPosition
 * starts the navMove Move coroutine, hosted on this component, for each TrafficManager child whose
 * navMove and NavMeshAgent are both active.
 */
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class ActivatingCityAndItsProps : MonoBehaviour
{

    public List<GameObject> city1;
    public List<GameObject> city2;

    public GameObject TrafficManager;

    void Start()
    {



    }

    public void ActivateCity1(bool activate)
    {
        foreach (GameObject c in city1)
        {
            c.SetActive(activate);
        }

        foreach (GameObject c in city2)
        {
            c.SetActive(!activate);
        }





    }

    public void setTrafficToInitialPosition()
    {
        for (int i = 0; i < TrafficManager.transform.childCount; i++)
        {
            if (TrafficManager.transform.GetChild(i).GetComponent<navMove>().isActiveAndEnabled && TrafficManager.transform.GetChild(i).GetComponent<UnityEngine.AI.NavMeshAgent>().isActiveAndEnabled)
            {
                StartCoroutine(TrafficManager.transform.GetChild(i).GetComponent<navMove>().Move());
            }
        }
    }

}
