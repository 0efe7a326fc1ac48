/*
 * Exercises the menu and mission scenes through a player's inputs: the level panel and its lock
 * sprites, the Play, Survival, More and clear actions, the host's checks on a click, the tutorial,
 * swimming and jumping, air, food and energy, fights with bots and the harpoon boat, and eating
 * fish. Each test starts from Game.Fresh or Game.Play, which wipe PlayerPrefs, reset time and seed
 * Random with 7, then types commands through Game.Run and asserts on StaticData, PlayerPrefs, the
 * console text and objects looked up by name. The small helpers below repeat that lookup on every
 * use, so each reads the objects present at that moment.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerJobTests
{
    static MenuManager Menu => Game.Get<MenuManager>("MenuManager");

    /// <summary>
    /// The cast holds because LevelMenu's transform is a RectTransform; an anchored x of 10000
    /// means the level panel is hidden and zero means it is shown.
    /// </summary>
    static Vector2 LevelMenuAt => ((RectTransform)Game.Find("LevelMenu").transform).anchoredPosition;

    static int Plays(string name) => Game.Get<AudioSource>(name).plays;

    static float Red => Game.Get<Image>("FadeRed").color.a;

    [Fact]
    public void MenuOpensWithTheLevelPanelHiddenAndEachLevelMarked()
    {
        // The ad manager is made once a process: forget it so that this menu has to make it.
        typeof(MyGameManagerController).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // With highestLevel 3, a lower level is marked complete, level 3 itself unlocked and a
        // higher level locked, and only an unlocked level shows its number text.
        Assert.Contains("Ad SDK manager made", Game.Fresh(highestLevel: 3));
        Assert.Equal(new Vector2(10000, 0), LevelMenuAt);
        Assert.Equal("lvl_complete", Game.Get<Image>("Level2").sprite.name);
        Assert.Equal("lvl_unlock", Game.Get<Image>("Level3").sprite.name);
        Assert.Equal("lvl_lock", Game.Get<Image>("Level4").sprite.name);
        Assert.True(Game.Find("Level3").transform.FindChild("Text").GetComponent<Text>().enabled);
        Assert.False(Game.Find("Level4").transform.FindChild("Text").GetComponent<Text>().enabled);
    }

    [Fact]
    public void PlayShowsTheLevelPanelInStoryModeAndBackHidesIt()
    {
        Game.Fresh();
        // GAMEMODE is set to 1 first so that the check after Play shows the click resets it to 0.
        Menu.playerInfo.GAMEMODE = 1;
        Game.Run("click Play");
        Assert.Equal(Vector2.zero, LevelMenuAt);
        Assert.Equal(0, Menu.playerInfo.GAMEMODE);
        Game.Run("click Back");
        Assert.Equal(new Vector2(10000, 0), LevelMenuAt);
    }

    [Fact]
    public void ALevelButtonShowsTheLoadingTextAndLoadsThatMission()
    {
        Game.Fresh();
        Text loading = Game.Get<Text>("Loading");
        // Level4 loads even though Fresh saves highestLevel 1, which marks that level locked in
        // the menu.
        Game.Run("click Play", "click Level4");
        Assert.True(loading.enabled);
        Assert.Equal("game", Runtime.SceneName);
        Assert.Equal(4, StaticData.MissionLevel);
        Assert.Equal(StaticData.MissionTasks[4].Text, Game.Get<Text>("MissionTask").text);
    }

    [Fact]
    public void SurvivalLoadsMissionZeroWithTheAdTimerOn()
    {
        Game.Fresh();
        // MissionLevel is set to 5 first so that the check after the click shows Survival
        // overwrites it with 0.
        StaticData.MissionLevel = 5;
        // The MenuManager is fetched before the click and read afterwards from this reference,
        // since the helper searches only the objects present when it is called.
        MenuManager menu = Menu;
        Assert.Contains("Interstitial ad shows", Game.Run("click Survival"));
        Assert.Equal(1, menu.playerInfo.GAMEMODE);
        Assert.Equal("game", Runtime.SceneName);
        Assert.Equal(0, StaticData.MissionLevel);
        Assert.True(MIBEVO_Show.Instance.show_on_timer);
    }

    [Fact]
    public void MoreOpensTheStudioPageAndClearWipesSavedProgress()
    {
        Game.Fresh();
        Assert.Contains("OpenURL " + Scenes.MoreGamesUrl, Game.Run("click More"));
        // AddGold writes GoldCurrent to PlayerPrefs, which gives the CLEAR call an existing key to
        // remove.
        StaticData.AddGold(50);
        Assert.True(PlayerPrefs.HasKey("GoldCurrent"));
        Game.Run("menu MenuManager CLEAR");
        Assert.False(PlayerPrefs.HasKey("GoldCurrent"));
    }

    [Fact]
    public void ATapReachesOnlyAButtonOnScreenAndOnTopAndAnErrorInItIsLogged()
    {
        Game.Fresh();
        // The level panel still sits at x 10000 after Fresh, so Level2 is off screen, the click is
        // refused and the scene stays menu.
        Assert.Contains("Level2 lies off the screen", Game.Run("click Level2"));
        Assert.Equal("menu", Runtime.SceneName);
        Game.Play(1, false);
        Assert.Contains("Pause is covered by Tutorial", Game.Run("click Pause"));
        Assert.Contains("Attack is covered by Tutorial", Game.Run("click Attack"));
        Assert.False(Game.Find("ScreenPause").activeSelf);
        // A listener that throws shows the host catching the exception and printing its type and
        // message instead of failing the run.
        Game.Get<Button>("Clicker").onClick.AddListener(() => throw new System.InvalidOperationException("broken"));
        Assert.Contains("InvalidOperationException: broken", Game.Run("click Clicker"));
    }

    [Fact]
    public void ShowPrintsTheRotationAndAStructsFieldsAndMenuSaysWhenNoObjectHasTheName()
    {
        Game.Play(1);
        // A yaw of 90 survives the round trip through the quaternion and back to eulerAngles, and
        // show prints it with two decimals, as Vector3.ToString formats it.
        Game.Find("Player").transform.eulerAngles = new Vector3(0, 90, 0);
        string shown = Game.Run("show Player", "show GameManager", "menu Nobody CLEAR");
        Assert.Contains("rotation (0.00, 90.00, 0.00)", shown);
        Assert.Contains("playerInfo: { LevelCurrent: 0, ", shown);
        Assert.Contains("GAMEMODE: 0 }", shown);
        Assert.Contains("No object named Nobody", shown);
    }

    [Fact]
    public void GameStartsFromSavedStatsWithTheMissionTextAtTheSpawnOfTheLevelParity()
    {
        Game.Fresh();
        StaticData.StatLevels[StatType.health] = 3;
        StaticData.StatLevels[StatType.o2] = 2;
        PlayerPrefs.SetInt("LevelCurrent", 1);
        // PHEALTH 77 is expected as the starting health, below the bar's maximum of 103 that
        // health level 3 yields.
        PlayerPrefs.SetInt("PHEALTH", 77);
        string output = Game.Run("click Play", "click Level2");
        // The console must hold no exception text from loading the game scene with these saved
        // values.
        Assert.DoesNotContain("Exception", output);
        PlayerController player = Game.Player;
        Assert.Equal(103, player.barHealth.pmax);
        Assert.Equal(102, player.barAir.pmax);
        Assert.Equal(77, player.healthCurrent);
        Assert.Equal(StaticData.MissionTasks[2].Text, Game.Get<Text>("MissionText").text);
        // The mission level, not the saved LevelCurrent, picks the spawn: even levels spawn at L2TR.
        Assert.Equal(new Vector3(0, 30, 0), Game.Find("Player").transform.position);
        Assert.Equal(GameManager.GameState.Play, GameManager.Instance.gameState);
        Assert.False(Game.Find("Tutorial").activeSelf);
    }

    [Fact]
    public void TutorialLiftsTheMenuButtonsInTurnAndItsEndIsSavedAndResumesPlay()
    {
        Game.Play(1, false);
        Assert.True(Game.Find("Tutorial").activeSelf);
        Assert.Equal(GameManager.GameState.Pause, GameManager.Instance.gameState);
        // Ten Clicker clicks take the tutorial to the step that lifts WhaleMenu onto the Tutorial
        // object, where Clicker is disabled until WhaleMenu itself is clicked.
        for (int i = 0; i < 10; i++)
            Game.Run("click Clicker");
        Assert.Equal("Tutorial", Game.Find("WhaleMenu").transform.parent.name);
        Assert.Contains("not enabled", Game.Run("click Clicker"));
        Game.Run("click WhaleMenu", "click Clicker", "click Clicker", "click Clicker", "click Clicker");
        Assert.Equal("ScreenGame", Game.Find("WhaleMenu").transform.parent.name);
        Assert.Equal("Tutorial", Game.Find("Upgrades").transform.parent.name);
        // After the Upgrades step, one more Clicker click ends the tutorial: each lifted button is
        // back under its own parent, the end is saved to PlayerPrefs and play resumes at full time
        // scale.
        Game.Run("click Upgrades", "click Clicker");
        Assert.Equal("MenuWindow", Game.Find("Upgrades").transform.parent.name);
        Assert.False(Game.Find("Tutorial").activeSelf);
        Assert.False(Game.Find("MenuWindow").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
        Assert.Equal(GameManager.GameState.Play, GameManager.Instance.gameState);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheJoystickSwimsAndTurnsTheHeightSliderDivesAndJumpWorksOnlyAtTheSurface()
    {
        Game.Play(1);
        Transform player = Game.Find("Player").transform;
        Game.Player.energyCurrent = 17;
        // At energy 17 full stick swims (17 / 17 + 4) x 4 = 20 units a second.
        Game.Run("joy 0 1", "wait 1", "joy 0 0");
        Assert.InRange(player.position.z, 19, 21);
        Game.Run("joy 1 0", "wait 1", "joy 0 0");
        // One second of full sideways stick turns the player about 90 degrees.
        Assert.InRange(player.eulerAngles.y, 85, 95);
        Game.Run("slide Height 20", "wait 0.5");
        Assert.InRange(player.position.y, 24, 26);
        // A whale model tilted about x shows that it pitches while diving.
        Assert.NotEqual(0, Game.Find("whale").transform.eulerAngles.x);
        // At this depth Jump is not interactable; rising with the slider at 40 for 2.5 seconds
        // reaches the height where it works.
        Assert.Contains("not interactable", Game.Run("wait 1", "click Jump"));
        Game.Run("slide Height 40", "wait 2.5");
        float x = player.position.x;
        Game.Run("click Jump", "wait 0.7");
        Assert.True(player.position.y > 50);
        // The jump lifts the player above y 50 without moving it sideways, to three decimals.
        Assert.Equal(x, player.position.x, 3);
        // Gravity is left off during the scripted jump, even above the surface.
        Assert.False(player.GetComponent<Rigidbody>().useGravity);
        // A second press during the jump is ignored: the one jump ends level.
        Game.Run("click Jump", "wait 1");
        Assert.Equal(0, player.forward.y, 3);
        Game.Put(new Vector3(0, 44, 0));
        // After the jump, the player put at y 44 has gravity on again, unlike during the jump.
        Assert.True(player.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void AirFoodAndEnergyFollowDepthAndTimeAndDrowningLoses()
    {
        Game.Play(1);
        PlayerController p = Game.Player;
        // After 6.1 seconds at depth, food and energy have fallen to the values below and air to
        // between 80 and 90, and the air bar shows the same value as airCurrent.
        Game.Run("slide Height 20", "wait 6.1");
        Assert.Equal(39, p.foodCurrent);
        Assert.Equal(82, p.energyCurrent);
        Assert.InRange(p.airCurrent, 80, 90);
        Assert.Equal(p.airCurrent, p.barAir.pcur);
        p.energyCurrent = p.barEnergy.pmax;
        // Energy set to its maximum stays there over 3.1 seconds, so it never rises past the bar.
        Game.Run("wait 3.1");
        Assert.Equal(p.barEnergy.pmax, p.energyCurrent);
        // Back at the surface air refills to 100 and the red overlay is clear; low air then lights
        // it.
        Game.Run("slide Height 40", "wait 2.5");
        Assert.Equal(100, p.airCurrent);
        Assert.Equal(0, Red);
        p.airCurrent = 5;
        Game.Run("wait 0.1");
        Assert.True(Red > 0);
        // The air bar pulses: its fade sets the scale's z to 0.
        Assert.Equal(0, p.barAir.transform.localScale.z);
        Game.Run("slide Height 20", "wait 2");
        p.airCurrent = 1;
        p.healthCurrent = 5;
        // With air nearly gone and health at 5, half a second at depth ends the mission on the
        // lose screen with the OutOfAir message.
        Game.Run("wait 0.5");
        Assert.True(Game.Find("ScreenLose").activeSelf);
        Assert.True(Game.Find("OutOfAir").activeSelf);
        Assert.Equal(GameManager.GameState.Lose, GameManager.Instance.gameState);
    }

    [Fact]
    public void TouchingAnEnemyEnablesAttackWhichHurtsItLungesAndCoolsDown()
    {
        Game.Play(1);
        // Attack is not interactable while no enemy is touched.
        Assert.Contains("not interactable", Game.Run("wait 0.1", "click Attack"));
        Game.Put("Orca1");
        BotController orca = Game.Get<BotController>("Orca1");
        Game.Run("click Attack");
        // If Orca1 starts full at 60 health, as the next test's comment gives, 40 after one attack
        // is a 20-point hit.
        Assert.Equal(40, orca.healthCurrent);
        Assert.Equal(1, Plays("soundPunch"));
        // The attack lunges the player forward, here along +z at more than 9 units a second.
        Assert.True(Game.Find("Player").GetComponent<Rigidbody>().velocity.z > 9);
        Assert.True(Game.Find("AttackTimer").activeSelf);
        // During the cooldown AttackTimer shows and Attack is disabled; after 1.1 seconds both are
        // back.
        Assert.Contains("not enabled", Game.Run("click Attack"));
        Game.Run("wait 1.1");
        Assert.False(Game.Find("AttackTimer").activeSelf);
        Assert.True(Game.Get<Button>("Attack").enabled);
    }

    [Fact]
    public void AHurtBotTurnsOnThePlayerAndBitesAndADeadOnePaysFlipsAndGoes()
    {
        Game.Play(1);
        BotController orca = Game.Get<BotController>("Orca1");
        // The player is put 15 units on the orca's −z side, so an orca turned to face it has a yaw
        // of about 180.
        Game.Put(orca.transform.position - new Vector3(0, 0, 15));
        int health = Game.Player.healthCurrent;
        orca.healthCurrent = 30;
        Game.Run("wait 1.2");
        Assert.True(orca.agressive);
        Assert.InRange(orca.transform.eulerAngles.y, 179, 181);
        // Two hit sounds and 6 lost health fit two bites of 3 each within 1.2 seconds.
        Assert.Equal(health - 6, Game.Player.healthCurrent);
        Assert.Equal(2, Plays("soundEnemyHit"));
        Assert.True(Red > 0);
        // 30 of 60 health lights segments 0 to 4: segment 4 hides its back, segment 5 goes dark.
        Assert.False(Game.Find("SegmentBack4").activeSelf);
        Assert.False(Game.Find("Segment5").activeSelf);
        orca.healthCurrent = 0;
        Game.Run("wait 0.1");
        // Gold starts at 0 after the fresh profile, so the kill pays 45.
        Assert.Equal(45, StaticData.GoldCurrent);
        // Hit again, the dead bot pays no more.
        orca.healthCurrent -= 20;
        Game.Run("wait 0.1");
        Assert.Equal(45, StaticData.GoldCurrent);
        Assert.InRange(orca.transform.eulerAngles.z, 179, 181);
        Game.Run("wait 25");
        // Assert.False relies on the orca's implicit bool, which the test expects to be false once
        // the body has gone after 25 seconds.
        Assert.False(orca);
        // At least one remaining bot must have a state other than 0.
        Assert.Contains(Object.FindObjectsOfType<BotController>(), b => b.state != 0);
    }

    [Fact]
    public void TheHarpoonBoatShootsEveryTwoSecondsOnlyWithinRangeAndAHitCostsTwo()
    {
        Game.Play(1);
        Game.Run("wait 1");
        Assert.Equal(0, Plays("HarpoonBoat"));
        int health = Game.Player.healthCurrent;
        // This spot lies within the harpoon boat's range, unlike the start, where a second passed
        // with no shot.
        Game.Put(new Vector3(10, 30, 90));
        Game.Run("wait 3");
        Assert.Equal(2, Plays("HarpoonBoat"));
        Assert.Equal(2, Plays("soundWhale"));
        // Two shots in 3.1 seconds, each hitting, cost 2 health apiece, 4 in all, and play the
        // whale sound once per hit.
        Assert.Equal(health - 4, Game.Player.healthCurrent);
    }

    [Fact]
    public void EatingATouchedFishFeedsThePlayerPaysAndCountsForTheMission()
    {
        Game.Play(1);
        PlayerController p = Game.Player;
        // Eat is not active until a fish is touched.
        Assert.Contains("not active", Game.Run("wait 0.1", "click Eat"));
        Game.Put("Fish1");
        // A touched fish does not make Attack interactable, so fish count as food, not as enemies.
        Assert.False(Game.Get<Button>("Attack").interactable);
        int health = p.healthCurrent, energy = p.energyCurrent, food = p.foodCurrent;
        Game.Run("click Eat", "wait 0.1");
        // One fish gives +5 health, +5 energy and +10 food, pays 20 gold, is removed, and counts
        // as 1 of the mission's 3 fish.
        Assert.Equal((health + 5, energy + 5, food + 10), (p.healthCurrent, p.energyCurrent, p.foodCurrent));
        Assert.Equal(20, StaticData.GoldCurrent);
        Assert.DoesNotContain(Runtime.Objects, g => g.name == "Fish1");
        Assert.Equal(1, Plays("soundEat"));
        Assert.Equal("完成: 1 / 3", Game.Get<Text>("MissionProgress").text);
        // A gain stops at the bar's maximum.
        p.foodCurrent = p.barFood.pmax - 3;
        Game.Put("Fish2", 1);
        Game.Run("click Eat", "wait 0.1");
        // Food 3 below the maximum plus the fish's 10 would overshoot, so it stops at
        // barFood.pmax.
        Assert.Equal(p.barFood.pmax, p.foodCurrent);
    }
}
