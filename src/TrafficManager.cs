using UnityEngine;

public class TrafficManager : MonoBehaviour
{
    public static TrafficManager instance;

    // The parked car that takes the place of the car the player leaves.
    public GameObject tempTrafficCar;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this.gameObject);
    }
}
