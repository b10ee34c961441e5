/*
 * Trigger zone for the player on foot or in a car: on entry it enables other, turns itself off,
 * passes enter to ActivateCity1 and restarts the traffic routes.
 */
using UnityEngine;

public class CityEnterExit : MonoBehaviour
{

    public ActivatingCityAndItsProps activatingCities;

    public bool enter, exit;

    public GameObject other;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") || col.CompareTag("PlayerCar"))
        {
            other.SetActive(true);

            this.gameObject.SetActive(false);

            activatingCities.ActivateCity1(enter);

            activatingCities.setTrafficToInitialPosition();
        }
    }
}
