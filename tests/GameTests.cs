/*
 * Drives the game's scenes headlessly through xUnit: Engine loads a scene by index using the
 * Engine.build delegate and advances frames, Scenes exposes the built objects and clicks buttons
 * by name, and each test asserts on scene objects, PlayerPrefs and the console text the game
 * writes. The constructor clears the static singletons, prefs, clock and console before every
 * test, and the assembly attribute turns off parallel runs because all of that state is static.
 * StartLevel and EnterCar set up the usual starting point, a running level with the player on foot
 * or driving. Most checks depend on frame order, so the number of frames stepped is part of each
 * assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cinemachine;
using Invector;
using Invector.CharacterController;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Marks the copies that Instantiate makes of a prefab.
public class Spawned : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives each test; the constructor clears it, and a test that marks a prefab
    /// with Spawned can then find the copies made from it in this list.
    /// </summary>
    public static List<Spawned> all = new List<Spawned>();
    void Awake() => all.Add(this);
}

/// <summary>
/// xUnit makes a new instance for every test, so the constructor below runs before each one.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives everything written to Console once the constructor redirects it; the Contains
    /// checks and Count read the text gathered so far.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Removes stored consent, unlocked levels, best times and music volume left by an earlier
        // test.
        PlayerPrefs.DeleteAll();
        Time.time = 0;
        Time.timeScale = 1;
        MianMenu.levelNo = LevelSelection.levelNo = 0;
        PluginsInitialization.isRewarded = PluginsInitialization.isConsent = false;
        // Drops a rewarded-ad handler from a previous scene, so only a handler set by the scene
        // loaded in this test can run.
        ConsoliAds.onRewardedVideoAdCompletedEvent = null;
        GameManager.instance = null;
        UIManager.instance = null;
        SoundManager.instance = null;
        TrafficManager.instance = null;
        Spawned.all.Clear();
        // Restores the normal scene builder, because IconsNeverRepeatWithinOneRefresh replaces it
        // with one that trims the icon list.
        Engine.build = Scenes.Build;
        Console.SetOut(output);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    /// <summary>
    /// Index of the first active UI panel, or -1 when none is active, since that is what
    /// Array.FindIndex returns on no match.
    /// </summary>
    static int ActivePanel() => Array.FindIndex(UIManager.instance.panels, p => p.activeSelf);
    /// <summary>
    /// Indices of the active children in child order, so a result of { 0 } means only the first
    /// child is on.
    /// </summary>
    static int[] ActiveChildren(Transform t) => Enumerable.Range(0, t.childCount).Where(i => t.GetChild(i).gameObject.activeSelf).ToArray();
    /// <summary>
    /// SendMessage calls OnTriggerEnter on every component of the trigger's GameObject, so any
    /// component or transform on that object can be passed in.
    /// </summary>
    static void Trigger(Component trigger, GameObject other) => trigger.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    static float Health(GameManager game) => game.ThirdPerson.GetComponent<vThirdPersonController>().currentHealth;
    /// <summary>
    /// Counts non-overlapping occurrences: the text "A x A" split on "A" gives three pieces, so
    /// two.
    /// </summary>
    int Count(string text) => output.ToString().Split(text).Length - 1;

    // Loads the game scene on that level and plays the fade's event, as after the cutscene.
    static GameManager StartLevel(int level)
    {
        // Set before loading, because the scene reads the level when it builds, as the cutscene
        // test shows by getting only child 4 for level 4.
        MianMenu.levelNo = level;
        Engine.Load(2);
        Frames(1);
        Scenes.fade.startGame();
        // One more frame so the level start set off by startGame takes effect before any checks.
        Frames(1);
        return GameManager.instance;
    }

    static GameObject EnterCar()
    {
        // Moves the player beside the parked car; at the spawn point the enter button stays
        // hidden, as PlayerGetsInAndOutOfTheParkedCar checks after the same eleven frames.
        GameManager.instance.ThirdPerson.transform.position = new Vector3(3, 0, 0);
        Frames(11);
        // Checked before the click so a missing button fails here and not in a later assertion.
        Assert.True(UIManager.instance.btnEnterCarDoor.activeSelf);
        Scenes.Click("Enter Car");
        Frames(1);
        return GameManager.instance.Car;
    }

    /// <summary>
    /// Once the Ok button is pressed, consent is stored and the SDK starts; scene 0 is still loaded
    /// after 49 frames and scene 1 after 51.
    /// </summary>
    [Fact]
    public void ConsentIsStoredAndLevelSelectionLoads()
    {
        Engine.Load(0);
        Assert.True(Scenes.consent.gameObject.activeSelf);
        Scenes.Click("Privacy Policy");
        Assert.Contains("OpenURL http://www.studio-two.example/privacypolicy.html", output.ToString());
        Scenes.Click("Ok");
        Assert.Equal(1, PlayerPrefs.GetInt("UserConsent"));
        Assert.True(PluginsInitialization.isConsent);
        Assert.Contains("ConsoliAds initialized, consent True", output.ToString());
        Frames(49);
        Assert.Equal(0, Application.loadedLevel);
        Frames(2);
        Assert.Equal(1, Application.loadedLevel);
    }

    /// <summary>
    /// With consent already stored, the dialog stays hidden and the same 51 frames reach level
    /// selection.
    /// </summary>
    [Fact]
    public void ConsentScreenIsSkippedOnALaterLaunch()
    {
        PlayerPrefs.SetInt("UserConsent", 1);
        Engine.Load(0);
        Assert.False(Scenes.consent.gameObject.activeSelf);
        Assert.Contains("ConsoliAds initialized", output.ToString());
        Frames(51);
        Assert.Equal(1, Application.loadedLevel);
    }

    /// <summary>
    /// A stored best time of 75 seconds shows as 01:15 (one minute, fifteen seconds); picking level
    /// 1 shows its image and Select loads scene 2 with that level.
    /// </summary>
    [Fact]
    public void LevelSelectionPlaysThePickedLevel()
    {
        PlayerPrefs.SetInt("Levels", 2);
        PlayerPrefs.SetFloat("LevelTime2", 75);
        PlayerPrefs.SetFloat("MusicValue", 0.5f);
        Engine.Load(1);
        Frames(1);
        LevelSelection selection = Scenes.selection;
        Assert.Equal("01:15", selection.bestTimer.text);
        Assert.Equal(0.5f, selection.music_source.volume);
        Scenes.Click("Level 1");
        Assert.Equal(selection.p_levelImages[1], selection.levelsContainer.transform.GetChild(1).GetComponent<Image>().sprite);
        Scenes.Click("Select");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, MianMenu.levelNo);
    }

    /// <summary>
    /// Each slot's first child marks it locked and its second marks it unlockable by reward, so
    /// with Levels at 2 slots 0 to 2 are open, slot 3 waits on a reward and the rest are locked.
    /// </summary>
    [Fact]
    public void LevelSelectionLocksUnlocksByRewardAndBlinks()
    {
        PlayerPrefs.SetInt("Levels", 2);
        Engine.Load(1);
        Frames(1);
        LevelSelection selection = Scenes.selection;
        Transform levels = selection.levelsContainer.transform;
        string States() => string.Concat(Enumerable.Range(0, 10).Select(i =>
            levels.GetChild(i).GetChild(0).gameObject.activeSelf ? "L" : levels.GetChild(i).GetChild(1).gameObject.activeSelf ? "R" : "U"));
        Assert.Equal("UUURLLLLLL", States());
        Scenes.Click("Level 3");
        Assert.Equal(2, LevelSelection.levelNo);
        Assert.True(selection.panels[0].activeSelf);
        // Calls the handler the scene registered, as a finished rewarded video would, which opens
        // slot 3 and moves the reward marker to slot 4.
        ConsoliAds.onRewardedVideoAdCompletedEvent();
        Assert.Equal("UUUURLLLLL", States());
        Assert.Equal(3, LevelSelection.levelNo);
        Scenes.Click("Level 5");
        Assert.True(selection.panels[1].activeSelf);
        Scenes.Click("Ok");
        Assert.True(selection.panels[0].activeSelf);
        for (int i = 0; i < 10; i++)
        {
            Frames(1);
            // The outline is on only in the last fifth of each second: fixedTime 2.85 gives 0.85
            // and on, 2.3 gives 0.3 and off.
            Assert.Equal(Time.fixedTime % 1 >= 0.8, levels.GetChild(3).GetComponent<Outline>().enabled);
        }
        Scenes.Click("Back");
        Assert.Equal(0, Application.loadedLevel);
    }

    /// <summary>
    /// Level 3 sits in the second city: city1 off, city2 on, only city trigger 0 active, the player
    /// at (10, 0, 3) on foot and level object 3 the only active child of the game manager.
    /// </summary>
    [Fact]
    public void StartingALevelPlacesThePlayerInItsCity()
    {
        LevelSelection.levelNo = 3;
        GameManager game = StartLevel(3);
        Assert.True(game.miniMap.transform.parent.gameObject.activeSelf);
        Assert.True(game.policeCarContainer.transform.GetChild(1).GetComponent<bl_MiniMapItem>().enabled);
        Assert.False(game.activateCity.city1[0].activeSelf);
        Assert.True(game.activateCity.city2[0].activeSelf);
        Assert.Equal(new[] { 0 }, ActiveChildren(game.activateCity.transform));
        Assert.Equal(new Vector3(10, 0, 3), game.ThirdPerson.transform.position);
        Assert.Equal(game.ThirdPerson, game.currentPlayerState);
        Assert.Equal(new[] { 3 }, ActiveChildren(game.transform));
        Assert.Equal(0, ActivePanel());
        Assert.True(UIManager.instance.userInputs[0].activeSelf);
        Assert.Contains("GameAnalytics Start Level 3", output.ToString());
    }

    /// <summary>
    /// Getting in swaps the parked car for a driven one tagged PlayerCar and moves the camera,
    /// minimap and first police car onto it; getting out destroys it, so a destroyed Unity object
    /// tests false, puts the player one unit along x from where it stopped, and returns the parked
    /// car there.
    /// </summary>
    [Fact]
    public void PlayerGetsInAndOutOfTheParkedCar()
    {
        GameManager game = StartLevel(0);
        UIManager ui = UIManager.instance;
        GameObject parked = TrafficManager.instance.tempTrafficCar;
        Frames(11);
        Assert.True(parked.activeSelf);
        Assert.False(ui.btnEnterCarDoor.activeSelf);
        GameObject car = EnterCar();
        Assert.Equal("PlayerCar", car.tag);
        Assert.False(parked.activeSelf);
        Assert.False(game.ThirdPerson.activeSelf);
        Assert.False(game.thirdCam.enabled);
        Assert.Equal(car.transform, game.vehicleCam.target);
        Assert.True(ui.userInputs[1].activeSelf);
        Assert.Equal(car, game.miniMap.m_Target);
        Assert.Equal(car, game.policeCarContainer.transform.GetChild(0).GetComponent<PoliceCarAI>().FollowTarget);
        car.transform.position = new Vector3(0, 0, 50);
        Frames(1);
        Scenes.Click("Exit Car");
        Frames(1);
        Assert.False(car);
        Assert.True(game.ThirdPerson.activeSelf);
        Assert.Equal(new Vector3(1, 0, 50), game.ThirdPerson.transform.position);
        Assert.True(parked.activeSelf);
        Assert.Equal(new Vector3(0, 0, 50), parked.transform.position);
        Assert.True(ui.userInputs[0].activeSelf);
    }

    /// <summary>
    /// The exit button shows at a speed of 0.99 and hides at exactly 1, so the limit is strictly
    /// below one unit per second.
    /// </summary>
    [Fact]
    public void ExitButtonShowsOnlyBelowOneUnitPerSecond()
    {
        StartLevel(0);
        GameObject exit = UIManager.instance.btnExitCarDoor;
        Frames(1);
        Assert.False(exit.activeSelf);
        Rigidbody car = EnterCar().GetComponent<Rigidbody>();
        car.velocity = new Vector3(0, 0.99f, 0);
        Frames(1);
        Assert.True(exit.activeSelf);
        car.velocity = new Vector3(0, 0, 1);
        Frames(1);
        Assert.False(exit.activeSelf);
    }

    /// <summary>
    /// The car goal ignores a player on foot, so the complete count stays zero, and the foot goal
    /// completes: end status 0, panel 2, Levels raised from 0 to 1, level objects and music off.
    /// </summary>
    [Fact]
    public void LevelCompletesOnFootOrByCar()
    {
        GameManager game = StartLevel(0);
        LevelCompleteWithCar carGoal = game.transform.GetChild(0).GetChild(0).GetComponent<LevelCompleteWithCar>();
        LevelComplete footGoal = new GameObject("Goal On Foot").AddComponent<LevelComplete>();
        Trigger(carGoal, game.ThirdPerson);
        Assert.Equal(0, Count("GameAnalytics Complete"));
        Trigger(footGoal, game.ThirdPerson);
        Assert.True(UIManager.instance.levelEndStatus[0].activeSelf);
        Assert.Equal(2, ActivePanel());
        Assert.Equal(1, PlayerPrefs.GetInt("Levels"));
        Assert.Empty(ActiveChildren(game.transform));
        Assert.False(SoundManager.instance.music.isPlaying);
        Assert.Contains("Sound plays complete", output.ToString());
        Assert.Contains("GameAnalytics Complete Level 0", output.ToString());

        // In a car the foot goal adds nothing, so the count from the first run stays at one, and
        // the car goal then makes it two.
        game = StartLevel(0);
        GameObject car = EnterCar();
        Trigger(new GameObject("Goal On Foot").AddComponent<LevelComplete>(), car);
        Assert.Equal(1, Count("GameAnalytics Complete"));
        Trigger(game.transform.GetChild(0).GetChild(0), car);
        Assert.Equal(2, Count("GameAnalytics Complete"));
        Assert.Equal(2, ActivePanel());
    }

    /// <summary>
    /// Completing level 9 opens panel 6, levels 3 and 6 open panel 3 and level 0 opens panel 2;
    /// failing or timing out opens panel 3 for levels 2 and 6 and panel 2 for level 0.
    /// </summary>
    [Fact]
    public void EndPanelsAndUnlockFollowTheLevel()
    {
        Engine.Load(2);
        GameManager game = GameManager.instance;
        foreach ((int level, int panel) in new[] { (9, 6), (3, 3), (6, 3), (0, 2) })
        {
            MianMenu.levelNo = level;
            game.GameComplete();
            Assert.Equal(panel, ActivePanel());
        }
        foreach ((int level, int panel) in new[] { (2, 3), (6, 3), (0, 2) })
            foreach (Action fail in new Action[] { game.GameFail, game.TimeUp })
            {
                MianMenu.levelNo = level;
                // Back to panel 0 before each failure, so the check only sees the panel that
                // failure opened.
                UIManager.instance.activatingPanels(0);
                fail();
                Assert.Equal(panel, ActivePanel());
            }
        // Finishing the highest unlocked level raises Levels by one (4 to 5), finishing an earlier
        // level leaves it (5 stays 5), and finishing level 9 with 9 unlocked keeps it at 9.
        foreach ((int unlocked, int level, int after) in new[] { (4, 4, 5), (5, 3, 5), (9, 9, 9) })
        {
            PlayerPrefs.SetInt("Levels", unlocked);
            MianMenu.levelNo = level;
            game.GameComplete();
            Assert.Equal(after, PlayerPrefs.GetInt("Levels"));
        }
    }

    /// <summary>
    /// Failure shows end status 1 and not status 0, opens panel 3, stops the music, plays the fail
    /// sound and reports a fail.
    /// </summary>
    [Fact]
    public void LevelFailsWithTheFailPanel()
    {
        GameManager game = StartLevel(2);
        game.setIsGameFail();
        Assert.True(game.is_gameFail);
        game.GameFail();
        Assert.True(UIManager.instance.levelEndStatus[1].activeSelf);
        Assert.False(UIManager.instance.levelEndStatus[0].activeSelf);
        Assert.Equal(3, ActivePanel());
        Assert.False(SoundManager.instance.music.isPlaying);
        Assert.Contains("Sound plays fail", output.ToString());
        Assert.Contains("GameAnalytics Fail Level 0", output.ToString());
    }

    /// <summary>
    /// stopTimer stops police chasing a crime for five frames; giveReward from panel 5 sets health
    /// to 200, returns to panel 0 and lets the police move again next frame.
    /// </summary>
    [Fact]
    public void PauseFreezesAndTheRewardRevives()
    {
        GameManager game = StartLevel(0);
        game.isCrime = true;
        Transform police = game.policeCarContainer.transform.GetChild(0);
        game.stopTimer();
        Vector3 frozen = police.position;
        Frames(5);
        Assert.Equal(frozen, police.position);
        UIManager.instance.activatingPanels(5);
        game.giveReward();
        Assert.Equal(200, Health(game));
        Assert.Equal(0, ActivePanel());
        Frames(1);
        Assert.NotEqual(frozen, police.position);
    }

    /// <summary>
    /// A collider that is neither the player nor the player's car changes nothing; the player on
    /// foot through trigger 1 swaps to city2, leaves only trigger 0 active and sends traffic to its
    /// first waypoint, and the car through trigger 0 swaps back.
    /// </summary>
    [Fact]
    public void CrossingACityTriggerSwapsTheCity()
    {
        GameManager game = StartLevel(0);
        Transform triggers = game.activateCity.transform;
        Transform traffic = game.activateCity.TrafficManager.transform.GetChild(0);
        Trigger(triggers.GetChild(1), new GameObject("Stranger").AddComponent<Collider>().gameObject);
        Assert.True(game.activateCity.city1[0].activeSelf);
        Trigger(triggers.GetChild(1), game.ThirdPerson);
        Assert.True(game.activateCity.city2[0].activeSelf);
        Assert.False(game.activateCity.city1[0].activeSelf);
        Assert.Equal(new[] { 0 }, ActiveChildren(triggers));
        Assert.Equal(traffic.GetComponent<navMove>().waypoints[0].position, traffic.GetComponent<NavMeshAgent>().destination);
        Trigger(triggers.GetChild(0), EnterCar());
        Assert.True(game.activateCity.city1[0].activeSelf);
        Assert.Equal(new[] { 1 }, ActiveChildren(triggers));
    }

    /// <summary>
    /// Entering the gangster's child trigger arms it at speed 3.5 and it shoots the player five
    /// units away for 5 damage; health 100 minus 40 leaves the bar at 0.6, and the last 60 hides it
    /// on the minimap, destroys it and its bar next frame, spawns one ragdoll where it died, counts
    /// one dead enemy and completes the level.
    /// </summary>
    [Fact]
    public void GangsterArmedByThePlayerShootsAndDies()
    {
        GameManager game = StartLevel(0);
        GangsterAiWithGun gangster = Scenes.gangster;
        MeleCombatLevelComplete gangsters = gangster.transform.parent.GetComponent<MeleCombatLevelComplete>();
        Transform bar = gangster.transform.GetChild(2);
        Image fill = bar.GetChild(0).GetChild(0).GetComponent<Image>();
        // The marker is added to the ragdoll prefab so the copy spawned on death registers in
        // Spawned.all.
        gangster.doll.AddComponent<Spawned>();
        Trigger(gangster.transform.GetChild(1), game.ThirdPerson);
        Frames(1);
        Assert.Equal(100, Health(game));
        Assert.Equal(3.5f, gangster.GetComponent<NavMeshAgent>().speed);
        game.ThirdPerson.transform.position = gangster.transform.position + new Vector3(0, 0, 5);
        Frames(1);
        Assert.Equal(95, Health(game));
        Assert.Contains("Gangster plays shot", output.ToString());
        gangster.DecreaseHealth(40);
        Assert.Equal(0.6, fill.fillAmount, 3);
        Vector3 at = gangster.transform.position;
        gangster.DecreaseHealth(60);
        Assert.Equal(0, fill.fillAmount);
        Assert.True(gangster.GetComponent<bl_MiniMapItem>().isHidden);
        Frames(1);
        Assert.False(gangster);
        Assert.False(bar);
        Assert.Equal(at, Assert.Single(Spawned.all).transform.position);
        Assert.Equal(1, gangsters.enemyDeadCount);
        Assert.True(UIManager.instance.levelEndStatus[0].activeSelf);
    }

    /// <summary>
    /// Range is under eleven units: 11.05 gets no shot and 10.95 gets one; nine default frames
    /// later there is still no second shot, and two more bring it, lowering health from 95 to 90.
    /// </summary>
    [Fact]
    public void GangsterShootsWithinElevenUnitsAfterEachCooldown()
    {
        GameManager game = StartLevel(0);
        Transform gangster = Scenes.gangster.transform;
        Trigger(gangster.GetChild(1), game.ThirdPerson);
        game.ThirdPerson.transform.position = gangster.position + new Vector3(0, 0, 11.05f);
        Engine.Step(0.001f);
        Assert.Equal(100, Health(game));
        game.ThirdPerson.transform.position = gangster.position + new Vector3(0, 0, 10.95f);
        Engine.Step(0.001f);
        Assert.Equal(95, Health(game));
        Frames(9);
        Assert.Equal(95, Health(game));
        Frames(2);
        Assert.Equal(90, Health(game));
    }

    /// <summary>
    /// The melee bar shows remaining health out of 100, 40 damage leaving 0.6; the enemy stays on
    /// the minimap until health reaches zero, and the bar is gone one frame later.
    /// </summary>
    [Fact]
    public void MeleeEnemyHealthBarFollowsDamage()
    {
        Engine.Load(2);
        v_AIController enemy = Scenes.meleeEnemy;
        Transform bar = enemy.transform.GetChild(0);
        Image fill = bar.GetChild(0).GetChild(0).GetComponent<Image>();
        enemy.TakeDamage(new vDamage { damageValue = 40 });
        Assert.Equal(0.6, fill.fillAmount, 3);
        Assert.False(enemy.GetComponent<bl_MiniMapItem>().isHidden);
        enemy.TakeDamage(new vDamage { damageValue = 60 });
        Assert.True(enemy.GetComponent<bl_MiniMapItem>().isHidden);
        Frames(1);
        Assert.False(bar);
    }

    /// <summary>
    /// Level 4 plays only cutscene 4; it is still running after five frames and done after twelve,
    /// with the camera brain off, far clip at 250 and panel 7 open.
    /// </summary>
    [Fact]
    public void CutsceneEndsOnTheStartPanel()
    {
        MianMenu.levelNo = 4;
        Engine.Load(2);
        CinemachineBrain brain = Camera.main.GetComponent<CinemachineBrain>();
        Assert.Equal(new[] { 4 }, ActiveChildren(Scenes.cutscenes.transform));
        Frames(5);
        Assert.True(Scenes.cutscenes.activeSelf);
        Assert.True(brain.enabled);
        Frames(7);
        Assert.False(Scenes.cutscenes.activeSelf);
        Assert.False(brain.enabled);
        Assert.Equal(250, Camera.main.farClipPlane);
        Assert.Equal(7, ActivePanel());
    }

    /// <summary>
    /// After pause a civilian with a destination stays at x 0 for three frames; after resuem it
    /// passes x 1 within three frames.
    /// </summary>
    [Fact]
    public void CiviliansPauseAndResume()
    {
        Engine.Load(2);
        NavMeshAgent civilian = Scenes.civilians.transform.GetChild(0).GetComponent<NavMeshAgent>();
        civilian.SetDestination(new Vector3(10, 0, 0));
        Scenes.civilians.pause();
        Frames(3);
        Assert.Equal(0, civilian.transform.position.x);
        Scenes.civilians.resuem();
        Frames(3);
        Assert.True(civilian.transform.position.x > 1);
    }

    /// <summary>
    /// The three slots start with different icons, refresh within five seconds while shown and not
    /// within six once hidden; clicking icon 1 opens a link built from the second word of that
    /// slot's sprite name.
    /// </summary>
    [Fact]
    public void CrossPromotionIconsRefreshWhileShownAndOpenTheirLink()
    {
        Engine.Load(1);
        Image[] slots = Enumerable.Range(0, 3).Select(i => Scenes.icons.button_parent.transform.GetChild(i).GetComponent<Image>()).ToArray();
        Assert.Equal(3, slots.Select(s => s.sprite).Where(s => s).Distinct().Count());
        slots[0].sprite = null;
        Engine.Step(5);
        Assert.NotNull(slots[0].sprite);
        Scenes.icons.button_parent.SetActive(false);
        slots[0].sprite = null;
        Engine.Step(6);
        Assert.Null(slots[0].sprite);
        Scenes.Click("Icon 1");
        Assert.Contains("OpenURL https://games.example/" + slots[1].sprite.name.Split(' ')[1], output.ToString());
    }

    [Fact]
    public void IconsNeverRepeatWithinOneRefresh()
    {
        int Shown() => Enumerable.Range(0, 3).Select(i => Scenes.icons.button_parent.transform.GetChild(i).GetComponent<Image>().sprite).Distinct().Count();
        Engine.Load(1);
        for (int n = 0; n < 50; n++)
        {
            Scenes.icons.UpdateIcons();
            Assert.Equal(3, Shown());
        }
        // Fewer icons than slots: the spare slot repeats one instead of drawing forever.
        Engine.build = scene => { Scenes.Build(scene); Scenes.icons.icon_info = Scenes.icons.icon_info.Take(2).ToArray(); };
        // Run on a worker with a two-second limit, so a load that never ends fails this test
        // instead of stopping the whole run.
        Assert.True(System.Threading.Tasks.Task.Run(() => Engine.Load(1)).Wait(2000));
        Assert.Equal(2, Shown());
    }

    /// <summary>
    /// The first police car heads for (-30, 0, 0) until a crime, then follows the player, and once
    /// the player drives, the car's current position.
    /// </summary>
    [Fact]
    public void PoliceFollowThePlayerOnceACrimeHappens()
    {
        GameManager game = StartLevel(0);
        NavMeshAgent police = game.policeCarContainer.transform.GetChild(0).GetComponent<NavMeshAgent>();
        Frames(2);
        Assert.Equal(new Vector3(-30, 0, 0), police.destination);
        game.isCrime = true;
        Frames(1);
        Assert.Equal(game.ThirdPerson.transform.position, police.destination);
        GameObject car = EnterCar();
        car.transform.position = new Vector3(0, 0, 40);
        Frames(1);
        Assert.Equal(car.transform.position, police.destination);
    }

    /// <summary>
    /// Destroys the enemy and spawns one ragdoll copy at the enemy's spot, (-60, 0, 60) in the
    /// built scene.
    /// </summary>
    [Fact]
    public void RagdollTakesTheEnemysPlace()
    {
        Engine.Load(2);
        ActivateRagDoll enemy = Scenes.meleeEnemy.GetComponent<ActivateRagDoll>();
        enemy._ragdoll.AddComponent<Spawned>();
        enemy.activatingRagdoll();
        Frames(1);
        Assert.False(enemy);
        Assert.Equal(new Vector3(-60, 0, 60), Assert.Single(Spawned.all).transform.position);
    }

    /// <summary>
    /// setPosition moves the default weapon holder to (0, 1.2, 0) locally and turns it to a yaw of
    /// 90 degrees.
    /// </summary>
    [Fact]
    public void WeaponHolderTakesItsPose()
    {
        Engine.Load(2);
        GunPosChange gun = GameManager.instance.ThirdPerson.GetComponent<GunPosChange>();
        gun.setPosition();
        Assert.Equal(new Vector3(0, 1.2f, 0), gun.default_weapon_pos.transform.localPosition);
        Assert.Equal(90, gun.default_weapon_pos.transform.eulerAngles.y, 3);
    }

    /// <summary>
    /// With the camera ten units along x from the bar, facing it gives a yaw of 90 degrees.
    /// </summary>
    [Fact]
    public void HealthBarFacesTheCamera()
    {
        Engine.Load(2);
        Transform bar = Scenes.meleeEnemy.transform.GetChild(0);
        Camera.main.transform.position = bar.position + new Vector3(10, 0, 0);
        Frames(1);
        Assert.Equal(90, bar.eulerAngles.y, 3);
    }

    /// <summary>
    /// Three default frames turn the prop 30 degrees and one 0.3-second step turns it 30 more; the
    /// two agree only if a default frame is a tenth of a second.
    /// </summary>
    [Fact]
    public void PropSpinsAtItsSpeedWhateverTheFrameRate()
    {
        Engine.Load(2);
        Frames(3);
        Assert.Equal(30, Scenes.pickup.transform.eulerAngles.y, 3);
        Engine.Step(0.3f);
        Assert.Equal(60, Scenes.pickup.transform.eulerAngles.y, 3);
    }

    /// <summary>
    /// Each call switches the minimap between full screen and normal size.
    /// </summary>
    [Fact]
    public void MapEnlargesAndShrinks()
    {
        Engine.Load(2);
        GameManager.instance.enlargeMap();
        Assert.True(GameManager.instance.miniMap.isFullScreen);
        GameManager.instance.enlargeMap();
        Assert.False(GameManager.instance.miniMap.isFullScreen);
    }
}
