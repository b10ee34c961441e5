using UnityEngine;
using UnityEngine.UI;

public class TrafficVehicleAi : MonoBehaviour
{
    // The car the player drives, made at the parked car's pose.
    public GameObject playerCar;

    public float enterDistance = 5f;

    // Invoked every second by GameManager while the parked car stands; this object is its first child.
    public void checkPlayer()
    {
        bool isNear = Vector3.Distance(GameManager.instance.ThirdPerson.transform.position, transform.parent.position) < enterDistance;

        UIManager.instance.btnEnterCarDoor.SetActive(isNear);

        Button btn = UIManager.instance.btnEnterCarDoor.GetComponent<Button>();
        btn.onClick.RemoveAllListeners();

        if (isNear)
            btn.onClick.AddListener(enterCar);
    }

    public void enterCar()
    {
        GameObject car = Instantiate(playerCar, transform.parent.position, transform.parent.rotation);

        CancelInvoke("checkPlayer");
        UIManager.instance.btnEnterCarDoor.SetActive(false);
        transform.parent.gameObject.SetActive(false);

        GameManager.instance.activatingCar(car);
    }
}
