/*
 * Plays whole game flows through the Game test host: it clicks UI buttons, waits game time, moves
 * the player with Game.Put, and then checks scene objects, static progress and the runtime's text
 * output. The areas covered are allies, pause and the menu, upgrades, gold and levels, saving,
 * ads, the world simulation, harbour traffic, the HUD and an editor-menu tool. Each test starts
 * from Game.Play or Game.Fresh, so static values set in one test do not carry into the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldJobTests
{
    /// <summary>
    /// Looks up the BotController on the scene object with the given name.
    /// </summary>
    static BotController Bot(string name) => Game.Get<BotController>(name);

    /// <summary>
    /// Reads the colour of the HUD image named "Blip" plus the bot's name, which is the bot's
    /// marker on the map.
    /// </summary>
    static Color Blip(string bot) => Game.Get<Image>("Blip" + bot).color;

    [Fact]
    public void ABabyAllyChasesAndBitesTheBotThePlayerHurts()
    {
        Game.Play(1);
        Game.Put("Whale1");
        // Level 10 and a female Whale1 are set before the click, so the Baby button can spawn an
        // ally; the spawned ally becomes the first child of Allies.
        StaticData.PlayerLevel = 10;
        Bot("Whale1").male = false;
        Game.Run("wait 0.1", "click Baby");
        GameObject ally = Game.Find("Allies").transform.GetChild(0).gameObject;
        Game.Put("Whale4");
        Game.Run("click Attack", "wait 6");
        Assert.True(Vector3.Distance(ally.transform.position, Game.Find("Whale4").transform.position) < 21);
        // The player's hit left 80: the rest is the ally's.
        Assert.True(Bot("Whale4").healthCurrent < 80);
        // The Dolphin must stay between 0.5 and 15 units from (60, 30, 60) after the 6 s wait, so
        // it has moved but only within a bounded area.
        float wander = Vector3.Distance(Game.Find("Dolphin").transform.position, new Vector3(60, 30, 60));
        Assert.InRange(wander, 0.5f, 15);
    }

    [Fact]
    public void PauseAndTheMenuWindowStopTimeAndResumeOrCloseStartsIt()
    {
        Game.Play(1);
        Game.Run("click Pause");
        Assert.True(Game.Find("ScreenPause").activeSelf);
        Assert.Equal(GameManager.GameState.Pause, GameManager.Instance.gameState);
        // Pausing sets the time scale to zero, and the menu window below does the same; Resume and
        // CloseMenu each bring it back to 1.
        Assert.Equal(0, Time.timeScale);
        Game.Run("click Resume");
        Assert.False(Game.Find("ScreenPause").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Game.Run("click WhaleMenu");
        Assert.True(Game.Find("MenuWindow").activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The More button writes the more-games URL to the runtime output.
        Assert.Contains(Scenes.MoreGamesUrl, Game.Run("click More"));
        Game.Run("click CloseMenu");
        Assert.False(Game.Find("MenuWindow").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void UpgradeSpendsGoldAndAFullStatHidesItsButton()
    {
        Game.Play(1);
        StaticData.GoldCurrent = 1000;
        StaticData.StatLevels[StatType.health] = 9;
        StaticData.PlayerLevel = 21;
        Game.Run("click WhaleMenu", "click Upgrades");
        // Player level 21 is enough for the crit upgrade to show its unlocked sprite.
        Assert.Equal("crit_unlocked", Game.Get<Image>("Crit").sprite.name);
        Assert.Equal("1000", Game.Get<Text>("HealthPrice").text);
        // Health at level 9 costs exactly the 1000 gold held, so the health upgrade spends
        // everything and the energy upgrade that follows finds no gold: energy stays at level 1.
        Game.Run("click UpgradeHealth", "click UpgradeEnergy");
        Assert.Equal(0, StaticData.GoldCurrent);
        Assert.Equal(10, StaticData.StatLevels[StatType.health]);
        Assert.Equal(1, StaticData.StatLevels[StatType.energy]);
        Assert.Equal("0", Game.Get<Text>("UpgradeGold").text);
        // Level 10 is the top for a stat, so the health button hides while the energy button
        // stays.
        Assert.False(Game.Find("UpgradeHealth").activeSelf);
        Assert.True(Game.Find("UpgradeEnergy").activeSelf);
        Game.Run("click CloseMenu");
        Assert.False(Game.Find("UpgradeBox").activeInHierarchy);
        // A purchase is saved at once.
        StaticData.Load();
        Assert.Equal(10, StaticData.StatLevels[StatType.health]);
    }

    [Fact]
    public void TheMenuWindowListsLevelAndTheCurrentStats()
    {
        Game.Play(1);
        StaticData.PlayerLevel = 7;
        Game.Player.healthCurrent = 42;
        Game.Player.energyCurrent = 61;
        Game.Player.foodCurrent = 33;
        Game.Player.airCurrent = 88;
        Game.Run("click WhaleMenu");
        string[] texts = new[] { "Level", "Health", "Energy", "Hunger", "O2" }.Select(n => Game.Get<Text>(n).text).ToArray();
        Assert.EndsWith(" 7", texts[0]);
        Assert.EndsWith("42", texts[1]);
        Assert.EndsWith(" 61", texts[2]);
        Assert.EndsWith(" 33", texts[3]);
        Assert.EndsWith(" 88", texts[4]);
    }

    [Fact]
    public void AKillPaysGoldThatLevelsUpAndShowsAndLvlUpAddsALevel()
    {
        Game.Play(1);
        StaticData.GoldTotal = 90;
        Game.Put("Orca1");
        Bot("Orca1").healthCurrent = 20;
        Game.Run("click Attack", "wait 0.1");
        // Killing the Orca pays 45, and 90 plus 45 is 135, which passes the first threshold of
        // 100, so the player reaches level 2.
        Assert.Equal(45, StaticData.GoldCurrent);
        Assert.Equal(2, StaticData.PlayerLevel);
        Assert.Equal("45", Game.Get<Text>("Money").text);
        Game.Run("click LvlUp");
        Assert.Equal(3, StaticData.PlayerLevel);
    }

    [Fact]
    public void AtTheLastLevelGoldAddsUpAndNoLevelIsGained()
    {
        Game.Play(1);
        StaticData.PlayerLevel = 29;
        StaticData.GoldTotal = 30000;
        Game.Put("Fish1");
        // LvlUp takes level 29 to 30, and eating Fish1 then adds its 20 gold to GoldTotal with no
        // level beyond 30 and no exception in the output.
        Assert.DoesNotContain("Exception", Game.Run("click LvlUp", "click Eat", "wait 0.1"));
        Assert.Equal(30, StaticData.PlayerLevel);
        Assert.Equal(30020, StaticData.GoldTotal);
        Assert.DoesNotContain(Runtime.Objects, g => g.name == "Fish1");
    }

    [Fact]
    public void AWinAndThePlayerDataAreSavedAndReadBackOnTheNextLevelAndTheNextRun()
    {
        Game.Play(1);
        StaticData.GoldCurrent = 1000;
        Game.Player.healthCurrent = 77;
        Game.Run("wait 0.1");
        // Setting health to zero on all three fish completes mission 1, and Next loads mission 2.
        foreach (string fish in new[] { "Fish1", "Fish2", "Fish3" })
            Bot(fish).healthCurrent = 0;
        Game.Run("click Next");
        // Mission 2 spawns at L2TR.
        Assert.Equal(new Vector3(0, 30, 0), Game.Find("Player").transform.position);
        Assert.Equal(77, Game.Player.healthCurrent);
        StaticData.GoldCurrent = StaticData.HigestLevel = 0;
        StaticData.Load();
        Assert.Equal(2, StaticData.HigestLevel);
        // The reload shows the win was saved: HigestLevel is 2 and the gold is 160 above the 1000
        // that was set before the win.
        Assert.Equal(1160, StaticData.GoldCurrent);
    }

    [Fact]
    public void AdsShowOnTheSurvivalTimerAndOnLoseAndPauseAndRestartCallTheManager()
    {
        Game.Fresh();
        Assert.Contains("Interstitial ad shows", Game.Run("click Survival"));
        // Shortened from 4 minutes: a show restarts the countdown, then two more follow in 2.5 s.
        MIBEVO_Show.Instance.timer = 1;
        MIBEVO_Show.Instance.ShowNow();
        // The runtime folds repeated output lines into one line marked with a count, which gives
        // the "(x3)" suffix.
        Assert.Contains("Interstitial ad shows (blank stand-in)  (x3)", Game.Run("wait 2.5"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Inner ad", Game.Run("click Pause"));
        Assert.Contains("Video ad", Game.Run("click Restart", "wait 0.1"));
        Game.Player.healthCurrent = 0;
        Assert.Contains("Interstitial ad shows", Game.Run("wait 0.1"));
        // The ad closed, yet time stays stopped behind the Lose screen.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        // The first-run ad shows on the first enable only.
        MIBEVO_Show.Instance.show_on_first_run = true;
        System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
        // Output is redirected into a list, and Flush pushes any buffered lines into it, so the
        // check counts only interstitial lines from the enable toggles.
        Runtime.Output = lines.Add;
        for (int i = 0; i < 2; i++)
        {
            Game.Find("Ads").SetActive(false);
            Game.Find("Ads").SetActive(true);
        }
        Runtime.Flush();
        Assert.Equal(new[] { "Interstitial ad shows (blank stand-in)" }, lines.Where(l => l.StartsWith("Interstitial")));
    }

    [Fact]
    public void TheWorldRunsClockRainSkyCloudsCausticsLodAndFish()
    {
        Game.Play(1);
        Game.Run("wait 0.9");
        // Game time starts at 14:00 and an hour lasts 30 s, so 0.9 s adds 0.03 h, about 1.8 min,
        // which shows as 14:01.
        Assert.Equal("14:01", Game.Get<Text>("Clock").text);
        Color clear = RenderSettings.ambientLight;
        Material caustics = Game.Get<Projector>("Caustics").material;
        Texture frame = caustics.GetTexture("_ShadowTex");
        Env env = Game.Get<Env>("Env");
        env.on = true;
        env.raint = 0.5f;
        Game.Get<Sky>("Sky").Hour = 17.95f;
        // Moving the player to (-300, 30, -40) should bring the clouds to 50 units above it,
        // switch off the far Rock1 and keep the nearby Rock6 active.
        Game.Put(new Vector3(-300, 30, -40), 0.3f);
        // Rain at 0.5 darkens the ambient red channel by more than 0.1, spawns children under Env,
        // and the caustics projector moves on to another texture frame.
        Assert.True(RenderSettings.ambientLight.r < clear.r - 0.1f);
        Assert.NotEqual(0, env.transform.childCount);
        Assert.NotEqual(frame, caustics.GetTexture("_ShadowTex"));
        Assert.True(Game.Get<Renderer>("DayRenderer").enabled);
        Assert.Equal(new Vector3(-300, 80, -40), Game.Find("Clouds").transform.position);
        Assert.False(Game.Find("Rock1").activeSelf);
        Assert.True(Game.Find("Rock6").activeSelf);
        // 17.95 plus 2/30 is about 18.02, which passes hour 18 and switches the sky to its night
        // renderer.
        Game.Run("wait 2");
        Assert.Equal(0, env.transform.childCount);
        // The sky's hour goes on with game time, 30 s an hour: night falls at 18.
        Assert.False(Game.Get<Renderer>("DayRenderer").enabled);
        Assert.True(Game.Get<Renderer>("NightRenderer").enabled);
        FishMovements fish = Game.Get<FishMovements>("School1");
        Assert.NotEqual(fish.startingPoint, fish.transform.position);
        // School2 is placed 1.5 units to the left of School1 so that their collision is logged on
        // the next step.
        Vector3 other = fish.transform.position + Vector3.left * 1.5f;
        Game.Find("School2").transform.position = other;
        Assert.Contains("Collision", Game.Run("wait 0.1"));
        // Turning away: the new target lies on the far side from the other fish.
        Assert.True(Vector3.Dot(fish.rndShift - fish.transform.position, other - fish.transform.position) < 0, "target " + fish.rndShift);
    }

    [Fact]
    public void TheHarbourLightSwitchesNodesLinkWalkersTurnAndTheCarKills()
    {
        Game.Play(1);
        Waypoint node1 = Game.Get<Waypoint>("Node1");
        TrafficLight light = Game.Get<TrafficLight>("TrafficLight");
        AI walker = Game.Get<AI>("Walker1");
        Assert.Equal("Node2", node1.possibleNodes[0].name);
        // Node4, set to take no collisions, takes none.
        Assert.False(Game.Get<Rigidbody>("Node4").detectCollisions);
        // After 4 s the light is red, Node1 reports red too, and the walker is held at Node1.
        Game.Run("wait 4");
        Assert.True(light.redLight && node1.redLight);
        Assert.Equal("Node1", walker.curNode.name);
        // By 11.5 s the light is green again, the walker has moved on to Node2, and its heading
        // lies between 20 and 45 degrees.
        Game.Run("wait 7.5");
        Assert.False(light.redLight || node1.redLight);
        Assert.Equal("Node2", walker.curNode.name);
        Assert.InRange(walker.transform.eulerAngles.y, 20, 45);
        Vector3 car = Game.Find("Car").transform.position;
        // Entering the trigger moves the car one unit forward, and touching the car opens the Lose
        // screen.
        Game.Put("CarTrigger");
        Assert.Equal(car + Vector3.forward, Game.Find("Car").transform.position);
        Game.Put("Car");
        Assert.True(Game.Find("ScreenLose").activeSelf);
    }

    [Fact]
    public void TheHudColoursBlipsMovesTheMarkerResizesAndSlidesTheBannerAway()
    {
        Game.Play(1);
        Game.Put(new Vector3(-60, 30, 0), 0.3f);
        // Fish blips show green, the diver yellow and sharks red, while the Orca's blip is fully
        // transparent.
        Assert.Equal(Color.green, Blip("Fish1"));
        Assert.Equal(Color.yellow, Blip("Diver"));
        Assert.Equal(Color.red, Blip("Shark1"));
        Assert.Equal(0, Blip("Orca1").a);
        // The map marker's x is the player's x divided by 8.5: -60 / 8.5 ≈ -7.059, checked to 3
        // decimals.
        Assert.Equal(-60 / 8.5f, ((RectTransform)Game.Find("MapMarker").transform).anchoredPosition.x, 3);
        Assert.Equal(Vector3.zero, Game.Find("Crosshair").transform.localPosition);
        Transform attack = Game.Find("Attack").transform;
        float x = attack.position.x;
        attack.position = Vector3.zero;
        // Pressing U puts the Attack button back at its layout x, which the test has first moved
        // to zero; the check against 500 requires that this x is not 500.
        Game.Run("key U", "wait 0.1");
        Assert.Equal(x, attack.position.x);
        Assert.NotEqual(500, x);
        Game.Run("wait 10");
        // After 10 s the mission banner object is gone and the player records that the mission
        // text was shown.
        Assert.DoesNotContain(Runtime.Objects, g => g.name == "MissionBanner");
        Assert.True(Game.Player.mission_text_shown);
    }

    [Fact]
    public void InsertCopiesTheInstanceUnderEachParentAndAuxPrintsTheDistance()
    {
        Game.Play(1);
        // The AuxInserter menu command places a copy of the Buoy under each parent, and the aux
        // step prints a distance of 15.81.
        string output = Game.Run("menu AuxInserter Insert", "wait 0.1");
        Assert.Contains("15.81", output);
        Transform[] buoys = Runtime.Objects.Where(g => g.name == "Buoy").Select(g => g.transform).ToArray();
        Assert.Equal(new[] { "Slot1", "Slot2" }, buoys.Select(b => b.parent.name));
        // The Buoy under Slot2 ends up at world position (-5, 0, 0).
        Assert.Equal(new Vector3(-5, 0, 0), buoys[1].position);
    }
}
