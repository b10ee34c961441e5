/*
 * Runs a level: it picks the active city, level object and spawn point from MianMenu.levelNo,
 * switches the player between on-foot and car control, and ends the level with fail or complete
 * screens. Other scripts reach it through the static instance. InitiatingGameManager must run
 * before play, because it builds the spawn-point array that activatingThirdPerson reads. Each mode
 * switch retargets the cameras, minimap, input and every police car in policeCarContainer. The
 * end-of-level methods cancel the repeating checkTimer call, choose panels by level number, pause
 * sound and report progression to GameAnalytics.
 */
using UnityEngine;
using Invector.CharacterController;
using EVP;
using UnityStandardAssets.Cameras;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BayatGames.SaveGameFree.Examples;
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject Car;

    public VehicleCameraController vehicleCam;


    public GameObject ThirdPerson;

    public vThirdPersonCamera thirdCam;

    public PoliceCarAI police_car_AI;

    public GameObject policeCarContainer;

    public GameObject currentPlayerState;

    public bool isCrime;

    public bool is_gameComplete;

    public bool is_timeUp;

    public bool is_gameFail;


    public GameObject thirdPersonPosContainer;

    public GameObject[] thirdPersonPos;

    public ActivatingCityAndItsProps activateCity;

    /// <summary>
    /// Indexed by level number: true shows city1 and child 1 of activateCity, false shows city2 and
    /// child 0.
    /// </summary>
    public bool[] isCityFirstOn;

    public bl_MiniMap miniMap;

    private void Awake()
    {

        // The first GameManager to wake claims instance; any later one destroys its whole
        // GameObject, so only one manager stays registered.
        if(instance == null)
        {
            instance = this;

        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    public void InitiatingGameManager()
    {

        // These three calls keep the city lists and the two activateCity children in step.
        // Example: isCityFirstOn[levelNo] true turns city1 on, city2 off, child 1 on and child 0
        // off.
        activateCity.ActivateCity1(isCityFirstOn[MianMenu.levelNo]);
        activateCity.transform.GetChild(0).gameObject.SetActive(!isCityFirstOn[MianMenu.levelNo]);
        activateCity.transform.GetChild(1).gameObject.SetActive(isCityFirstOn[MianMenu.levelNo]);

        // This must come before the next line, which indexes thirdPersonPos; it rebuilds the array
        // with one entry per child of the container, one per level index.
        setThirdPersonPos();

        activatingThirdPerson(thirdPersonPos[MianMenu.levelNo].transform.position);

        activatingLevels(MianMenu.levelNo);


        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Level", LevelSelection.levelNo.ToString(), 0);

    }
        
    // Update is called once per frame
    void Update()
    {
        
        // The exit-car button shows only while a car is set and its Rigidbody moves slower than 1
        // unit per second; on foot it stays hidden.
        if(Car)
        {
        
            if (Car.GetComponent<Rigidbody>().velocity.magnitude < 1)
            {
        
                UIManager.instance.btnExitCarDoor.SetActive(true);
        
            }
            else
                UIManager.instance.btnExitCarDoor.SetActive(false);
        }
        else
            UIManager.instance.btnExitCarDoor.SetActive(false);
    }




    /// <summary>
    /// Enables only the child whose index equals val; a val past the last child leaves every level
    /// object off.
    /// </summary>
    private void activatingLevels(int val)
    {

        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == val)
                transform.GetChild(i).gameObject.SetActive(true);
            else
                transform.GetChild(i).gameObject.SetActive(false);
        }

    }

    private void setThirdPersonPos()
    {
        thirdPersonPos = new GameObject[thirdPersonPosContainer.transform.childCount];

        for (int i = 0; i < thirdPersonPos.Length; i++)
        {
            thirdPersonPos[i] = thirdPersonPosContainer.transform.GetChild(i).gameObject;
        }
    }

    public bool isCrimeHappend()
    {

        return isCrime;
    }


    /// <summary>
    /// Places and enables the on-foot player and gives it the camera, minimap and input mode 0. At
    /// the end every police car follows the player with isPlayerDown set.
    /// </summary>
    public void activatingThirdPerson(Vector3 pos)
    {

        ThirdPerson.transform.position = pos;
        
        ThirdPerson.SetActive(true);
        thirdCam.enabled = true;
        miniMap.m_Target = ThirdPerson;

        UIManager.instance.changeUserInput(0);
        
        if (Car )
        {
          
            // Destroy takes effect after the current frame, so Car's transform can still be read
            // on the next lines. They move tempTrafficCar to the car's pose, enable it and start
            // its checkPlayer call every second after 0.1 s.
            Destroy(Car);
        
            TrafficManager.instance.tempTrafficCar.transform.position = Car.transform.position;
            TrafficManager.instance.tempTrafficCar.transform.rotation = Car.transform.rotation;
            TrafficManager.instance.tempTrafficCar.SetActive(true );
            TrafficManager.instance.tempTrafficCar.transform.GetChild(0).GetComponent<TrafficVehicleAi>().InvokeRepeating("checkPlayer", 0.1f, 1f);
          
        }
        
        vehicleCam.enabled = false;

        currentPlayerState = ThirdPerson;

        for (int i = 0; i < policeCarContainer.transform.childCount; i++)
        {
            policeCarContainer.transform.GetChild(i).GetComponent<PoliceCarAI>().FollowTarget = currentPlayerState;
            policeCarContainer.transform.GetChild(i).GetComponent<PoliceCarAI>().isPlayerDown = true;
        }


        // Drops the listener that activatingCar added, so the next car entry wires the button
        // afresh.
        UIManager.instance.btnExitCarDoor.GetComponent<Button>().onClick.RemoveAllListeners();

    }

    /// <summary>
    /// Hands control to car: hides the player at fixed coordinates, switches to input mode 1 and
    /// the vehicle camera, and retargets the minimap and police to the car.
    /// </summary>
    public void activatingCar(GameObject car)
    {

        Car = car;

        ThirdPerson.transform.position = new Vector3(-82.8f, 0.26f, 127.8f);

        ThirdPerson.SetActive(false);
        thirdCam.enabled = false;
        miniMap.m_Target = Car;

        UIManager.instance.changeUserInput(1);

        vehicleCam.enabled = true;
        vehicleCam.target = car.transform;
        UIManager.instance.btnEnterCarDoor.GetComponent<Button>().onClick.RemoveAllListeners();


        // The lambda reads car's position when the button is clicked, so the player reappears 1
        // unit along world x from where the car stopped; a car at (10, 0, 5) gives (11, 0, 5).
        UIManager.instance.btnExitCarDoor.GetComponent<Button>().onClick.AddListener(() => activatingThirdPerson(new Vector3(car.transform.position.x + 1f, car.transform.position.y, car.transform.position.z)));

        currentPlayerState = Car;

        for (int i = 0; i < policeCarContainer.transform.childCount; i++)
        {
            policeCarContainer.transform.GetChild(i).GetComponent<PoliceCarAI>().FollowTarget = currentPlayerState;
            policeCarContainer.transform.GetChild(i).GetComponent<PoliceCarAI>().isPlayerDown = false;
        }
    }

    /// <summary>
    /// Same sequence as GameFail: level end status 1, panel 3 for levels 2 and 6 and panel 2 for
    /// any other level.
    /// </summary>
    public void TimeUp()
    {
        CancelInvoke("checkTimer");

        UIManager.instance.activatingLevelEndStatus(1);

        if (MianMenu.levelNo == 2 || MianMenu.levelNo == 6)
            UIManager.instance.activatingPanels(3);
        else
            UIManager.instance.activatingPanels(2);

        SoundManager.instance.OnPause();
        SoundManager.instance.onGameFail();


        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "Level", LevelSelection.levelNo.ToString(), 0);
    }




    public void GameFail()
    {


        CancelInvoke("checkTimer");

        UIManager.instance.activatingLevelEndStatus(1);

        if (MianMenu.levelNo == 2 || MianMenu.levelNo == 6)
            UIManager.instance.activatingPanels(3);
        else
            UIManager.instance.activatingPanels(2);


        SoundManager.instance.OnPause();
        SoundManager.instance.onGameFail();

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "Level", LevelSelection.levelNo.ToString(), 0);
    }


    public void GameComplete()
    {

        
        CancelInvoke("checkTimer");
        UIManager.instance.activatingLevelEndStatus(0);
        // Hides every level object before choosing a panel: level 9 opens panel 6, levels 3 and 6
        // open panel 3, and the rest open panel 2.
        levelClose();
        if (MianMenu.levelNo == 9)
        {
            UIManager.instance.activatingPanels(6);
        }
        else
        {
            if (MianMenu.levelNo == 3 || MianMenu.levelNo == 6)
                UIManager.instance.activatingPanels(3);
            else
                UIManager.instance.activatingPanels(2);

        }

        // Unlocks a level only when the highest unlocked one, below 9, is finished. Example:
        // levelNo 4 with saved Levels 4 stores 5 and moves levelNo to 5, while replaying level 2
        // changes nothing.
        if (MianMenu.levelNo == PlayerPrefs.GetInt("Levels") && MianMenu.levelNo < 9 )
        {
            PlayerPrefs.SetInt("Levels", PlayerPrefs.GetInt("Levels") + 1);

            MianMenu.levelNo = PlayerPrefs.GetInt("Levels");
        }

        SoundManager.instance.OnPause();
        SoundManager.instance.onGameComplete();


        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Level", LevelSelection.levelNo.ToString(), 0);
    }

    public void levelClose()
    {

        for (int i = 0; i < transform.childCount; i++)
        {

            transform.GetChild(i).gameObject.SetActive(false);

        }
        

    }


    public void checkTimer() 
    {

    }

    /// <summary>
    /// Freezes the game with timeScale 0 and stops the repeating checkTimer call; giveReward undoes
    /// both.
    /// </summary>
    public void stopTimer()
    {

        CancelInvoke("checkTimer");

        Time.timeScale = 0f;
    }

    /// <summary>
    /// Sets the player's health to 200, resumes time, restarts checkTimer at once and then every
    /// second, and returns to panel 0.
    /// </summary>
    public void giveReward()
    {


        ThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth = 200;


        Time.timeScale = 1f;

        InvokeRepeating("checkTimer", 0f, 1f );

        UIManager.instance.activatingPanels(0);
    }

    public void setIsGameFail()
    {
        // Only sets the flag; no end screen is shown here.
        is_gameFail = true;
    }

    public void enlargeMap()
    {
        miniMap.ToggleSize();
    }
}
