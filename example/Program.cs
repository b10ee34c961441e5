// The start: plays the host's part. It loads the scenes, runs frames, clicks and sends triggers as a
// player would, and prints what the game does.  Usage: LEVEL UNLOCKED (the level to pick, and the
// highest level already unlocked in the saved "Levels").
using System;
using UnityEngine;
using UnityEngine.AI;

public static class Program
{
    static void Main(string[] args)
    {
        int level = args.Length > 0 ? int.Parse(args[0]) : 0;
        // A missing argument counts as 0; a non-numeric one makes int.Parse throw before any scene
        // loads. Here PlayerPrefs lives only in memory and starts empty each run.
        PlayerPrefs.SetInt("Levels", args.Length > 1 ? int.Parse(args[1]) : 0);
        // Engine.Load calls this builder for every scene, so it must be set before the first Load.
        Engine.build = Scenes.Build;

        Engine.Load(0);
        Console.WriteLine("consent screen shown: " + Scenes.consent.gameObject.activeSelf);
        Scenes.Click("Privacy Policy");
        Scenes.Click("Ok");
        while (Application.loadedLevel == 0) Engine.Step();

        Console.WriteLine("level selection after " + Time.time.ToString("0.#") + " s: levels unlocked up to " + PlayerPrefs.GetInt("Levels"));
        Frames(3);
        Scenes.Click("Level " + level);
        // The level buttons sit under the main panel (index 0). The locked panel (index 1) turning
        // active after the click marks a locked level.
        if (Scenes.selection.panels[1].activeSelf)
        {
            Console.WriteLine("level " + level + " is locked: the locked panel is shown");
            Scenes.Click("Ok");
            Console.WriteLine("Ok: the locked panel is closed, main panel shown " + Scenes.selection.panels[0].activeSelf);
            return;
        }
        // A level that is neither locked nor taken into levelNo ends the run, since ConsoliAds
        // here never raises its rewarded event by itself.
        if (LevelSelection.levelNo != level)
        {
            Console.WriteLine("level " + level + " is unlocked by a rewarded video, and no ad can be shown here");
            return;
        }
        Console.WriteLine("level " + level + " selected");
        Scenes.Click("Select");

        // A scene load runs inside the call that asks for it. Any scene the Select click loads is
        // therefore already built here, with its Awake and OnEnable done.
        GameManager game = GameManager.instance;
        Report("game scene, level " + MianMenu.levelNo + ", cutscene playing");
        while (Scenes.cutscenes.activeSelf) Engine.Step();
        Report("cutscene stopped");
        Scenes.fade.startGame();
        Frames(2);
        Report("the fade starts the level");
        game.isCrime = true;
        Frames(10);
        Report("a crime: the police give chase");
        game.ThirdPerson.transform.position = new Vector3(3, 0, 0);
        // Eleven frames of 0.1 s are 1.1 s. That is long enough for the once-a-second checkPlayer
        // to run and show the enter button if the player is within 5 units of the parked car.
        Frames(11);
        Report("the player walks up to the parked car");
        Scenes.Click("Enter Car");
        Frames(2);
        Report("enter clicked");
        Transform triggers = game.activateCity.transform;
        // Takes child 0 (To City 1) when it is active, else child 1 (To City 2).
        Drive(triggers.GetChild(triggers.GetChild(0).gameObject.activeSelf ? 0 : 1).gameObject, 10);
        Report("the car drives through the city trigger");
        game.Car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        Frames(2);
        Report("the car stops");
        Scenes.Click("Exit Car");
        Frames(3);
        Report("exit clicked");
        Scenes.Click("Enter Car");
        Frames(2);
        Report("enter clicked again");
        // Scenes makes each level's Goal the only child of the Game Manager's child at that
        // level's index, so this is the current level's goal.
        Drive(game.transform.GetChild(MianMenu.levelNo).GetChild(0).gameObject, 5);
        Report("the car drives into the level's goal");
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    // Drives the player's car to the trigger and delivers its OnTriggerEnter.
    static void Drive(GameObject trigger, float speed)
    {
        GameObject car = GameManager.instance.Car;
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
        car.transform.position = trigger.transform.position;
        // No physics runs here, so OnTriggerEnter is sent by hand, with the car's Collider, to
        // each of the trigger's components that has it.
        trigger.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Frames(2);
    }

    static void Report(string step)
    {
        GameManager game = GameManager.instance;
        UIManager ui = UIManager.instance;
        GameObject player = game.currentPlayerState;
        int panel = Array.FindIndex(ui.panels, p => p.activeSelf);
        // A null or destroyed player is false as a bool, so its part is left out. A panel index of
        // -1 means none is active. The city shows 1 while city1's first object is active, else 2.
        Console.WriteLine($"{step}: panel {(panel < 0 ? "none" : panel)}; "
            + (player ? $"player {player.name} at {player.transform.position}; " : "")
            + $"enter button {ui.btnEnterCarDoor.activeInHierarchy}, exit button {ui.btnExitCarDoor.activeInHierarchy}; "
            + $"city {(game.activateCity.city1[0].activeSelf ? 1 : 2)}; "
            + $"police heading to {game.policeCarContainer.transform.GetChild(0).GetComponent<NavMeshAgent>().destination}; "
            + $"levels unlocked up to {PlayerPrefs.GetInt("Levels")}");
    }
}
