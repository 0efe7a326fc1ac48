/*
 * Checks the mission jobs of level 1: at which player level a female whale gives a baby and a male
 * joins the pod, how eating three fish wins and pays, and where the win screen's buttons lead.
 * Each test begins with Game.Play, which deletes all PlayerPrefs, seeds Random with 7, resets time
 * and opens the mission from the level list, so gold and levels start from the same values each
 * run. The tests then move the player with Game.Put and drive the host with typed commands through
 * Game.Run, reading state back from StaticData and from objects found by name.
 */
using UnityEngine;
using Xunit;

public class MissionJobTests
{
    // Meets the whale away from the others, which wander.
    static void Meet(string whale, bool male, float x)
    {
        BotController bot = Game.Get<BotController>(whale);
        bot.male = male;
        // The whale is moved before Game.Put carries the player to its new position and sets the
        // Height slider to 5, so the two touch there; the male flag picks the offer the test
        // expects, Baby for a female and Pod for a male.
        bot.transform.position = new Vector3(x, 5, -300);
        Game.Put(whale);
    }

    [Fact]
    public void AFemaleGivesABabyFromLevelTenAndTheNextChildFromLevelFifteen()
    {
        Game.Play(1);
        Game.Run("wait 10.5");
        Meet("Whale1", false, -100);
        Assert.False(Game.Find("Baby").activeSelf);
        Assert.Contains("10级", Game.Run("show NeedLevel"));
        Assert.True(Game.Find("NeedLevel").activeSelf);
        StaticData.PlayerLevel = 10;
        // The wait lets an update run at the new level before the click, since Baby was hidden
        // while the level was too low.
        Game.Run("wait 0.1", "click Baby");
        Assert.Equal(1, Game.Find("Allies").transform.childCount);
        Assert.True(Game.Find("Herd1").activeSelf);
        Assert.Equal(1, Game.Player.childs_count);
        Meet("Whale3", false, -100);
        Assert.False(Game.Find("Baby").activeSelf);
        Assert.Contains("15级", Game.Run("show NeedLevel"));
        // The second baby is born where the first waits: touching allies push apart.
        StaticData.PlayerLevel = 15;
        // The last wait gives the two touching allies 0.3 seconds to push apart, so that their
        // distance can be checked.
        Game.Run("wait 0.1", "click Baby", "wait 0.3");
        Transform allies = Game.Find("Allies").transform;
        Assert.Equal(2, Game.Player.childs_count);
        Assert.True(Vector3.Distance(allies.GetChild(0).position, allies.GetChild(1).position) > 0.2f);
        Game.Put(new Vector3(0, 30, 0));
        Game.Run("wait 5.1");
        Assert.False(Game.Find("NeedLevel").activeSelf);
    }

    [Fact]
    public void AMaleJoinsThePodFromLevelFiveAndTheNextNeedsLevelTen()
    {
        Game.Play(1);
        Game.Run("wait 10.5");
        StaticData.PlayerLevel = 5;
        Meet("Whale2", true, -100);
        Game.Run("click Pod");
        GameObject recruit = Game.Find("Whale2");
        Assert.True(recruit.GetComponent<allyScript>().isAlly);
        Assert.Equal("ally", recruit.tag);
        Assert.Null(recruit.GetComponent<BotController>());
        Assert.True(Game.Find("Pod1").activeSelf);
        Assert.Equal(1, Game.Player.pod_count);
        Meet("Whale4", true, 100);
        Assert.False(Game.Find("Pod").activeSelf);
        Assert.Contains("10级", Game.Run("show NeedLevel"));
    }

    [Fact]
    public void ThePodButtonHidesOnceThePlayerLeavesTheMale()
    {
        Game.Play(1);
        StaticData.PlayerLevel = 5;
        Meet("Whale2", true, -100);
        Assert.True(Game.Find("Pod").activeSelf);
        Game.Put(new Vector3(0, 30, 0));
        Assert.False(Game.Find("Pod").activeSelf);
    }

    [Fact]
    public void EatingThreeFishWinsAndTheRewardIsPaidOnlyTheFirstTime()
    {
        Game.Play(1);
        // The second round replays the same fish after Restart without a fresh profile: each fish
        // pays 20, so round one gives 3 × 20 + 100 reward = 160 and round two only 160 + 60 = 220,
        // although the win screen still shows the reward of 100.
        for (int round = 0; round < 2; round++)
        {
            foreach (string fish in new[] { "Fish2", "Fish6", "Fish10" })
            {
                Game.Put(fish);
                Game.Run("click Eat", "wait 1");
            }
            Assert.True(Game.Find("ScreenWin").activeSelf);
            Assert.Contains("完成: 3 / 3", Game.Run("show MissionProgress"));
            Assert.Contains("text: 100", Game.Run("show Reward"));
            Assert.Equal(round == 0 ? 160 : 220, StaticData.GoldCurrent);
            Assert.Equal(2, StaticData.HigestLevel);
            Game.Run("click Restart");
        }
    }

    /// <summary>
    /// Zeroing three fish's health is treated by the test below as enough to reach the win screen
    /// before its buttons are clicked.
    /// </summary>
    static void Win()
    {
        foreach (string fish in new[] { "Fish1", "Fish2", "Fish3" })
            Game.Get<BotController>(fish).healthCurrent = 0;
    }

    [Fact]
    public void WinScreenGoesOnToTheNextLevelOrBackToTheLevelListOrTheMainMenu()
    {
        Game.Play(1);
        Win();
        Game.Run("click Next");
        Assert.Equal(2, StaticData.MissionLevel);
        Assert.Contains(StaticData.MissionTasks[2].Text, Game.Run("show MissionText"));
        Game.Play(1);
        Win();
        Game.Run("click Levels", "wait 0.1");
        Assert.Equal(Vector2.zero, ((RectTransform)Game.Find("LevelMenu").transform).anchoredPosition);
        // Level1 is clicked straight from the level panel that Levels showed, so this mission
        // starts without a fresh profile.
        Game.Run("click Level1");
        Win();
        Game.Run("click Menu", "wait 0.1");
        // An anchored x of 10000 is where the hidden level panel sits, as the menu tests assert.
        Assert.Equal(10000, ((RectTransform)Game.Find("LevelMenu").transform).anchoredPosition.x);
    }
}
