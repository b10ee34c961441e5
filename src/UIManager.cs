/*
 * Keeps the first UIManager as instance and shows one object at a time in each of its groups: the
 * panels, the level-end status and the input controls. An index outside a group hides all of it,
 * so activatingPanels(-1) turns every panel off.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public GameObject btnEnterCarDoor;

    public GameObject btnExitCarDoor;

    public GameObject[] panels;

    // 0 level complete, 1 level failed.
    public GameObject[] levelEndStatus;

    // 0 the on-foot controls, 1 the car controls.
    public GameObject[] userInputs;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this.gameObject);
    }

    public void activatingPanels(int val)
    {
        showingOnly(panels, val);
    }

    public void activatingLevelEndStatus(int val)
    {
        showingOnly(levelEndStatus, val);
    }

    public void changeUserInput(int val)
    {
        showingOnly(userInputs, val);
    }

    private void showingOnly(GameObject[] objects, int val)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == val);
        }
    }
}
