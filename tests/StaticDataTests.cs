/*
 * Drives StaticData's gold, level, mission and save bookkeeping through the Game test host. Each
 * test first resets shared static state with Game.Fresh() or Game.Play(n), then sets members
 * directly and checks the totals, the PlayerPrefs copy and the win screen.
 */
using UnityEngine;
using Xunit;

public class StaticDataTests
{
    [Fact]
    public void AddGoldLevelsUpOnceAndCarriesTheRestOver()
    {
        Game.Fresh();
        StaticData.AddGold(90);
        Assert.Equal(1, StaticData.PlayerLevel);
        // 90 plus 20 is 110 against a first threshold of 100, so one level is gained: 10 carries
        // over in GoldTotal, while GoldCurrent keeps all 110.
        StaticData.AddGold(20);
        Assert.Equal(2, StaticData.PlayerLevel);
        Assert.Equal(10, StaticData.GoldTotal);
        Assert.Equal(110, StaticData.GoldCurrent);
        // 10 plus 1000 is 1010, yet only one more level follows and 880 stays, so the second
        // threshold works out to 130.
        StaticData.AddGold(1000);
        Assert.Equal(3, StaticData.PlayerLevel);
        Assert.Equal(880, StaticData.GoldTotal);
    }

    [Fact]
    public void CompleteLevelPaysOnlyTheFirstTimeAndStopsAtTheLastMission()
    {
        Game.Fresh();
        StaticData.MissionLevel = 1;
        StaticData.CompleteLevel();
        // Replaying mission 1 pays nothing, so the two calls leave 100 gold.
        StaticData.CompleteLevel();
        Assert.Equal(100, StaticData.GoldCurrent);
        Assert.Equal(2, StaticData.HigestLevel);
        StaticData.HigestLevel = StaticData.MissionLevel = StaticData.MissionTasks.Length;
        StaticData.CompleteLevel();
        Assert.Equal(StaticData.MissionTasks.Length, StaticData.HigestLevel);
    }

    [Fact]
    public void SaveAndLoadKeepProgressAndAFreshProfileStartsAtZero()
    {
        Game.Fresh();
        StaticData.GoldCurrent = 345;
        StaticData.HigestLevel = 4;
        StaticData.StatLevels[StatType.o2] = 3;
        StaticData.Save();
        StaticData.GoldCurrent = 0;
        StaticData.StatLevels[StatType.o2] = 1;
        StaticData.Load();
        Assert.Equal(345, StaticData.GoldCurrent);
        Assert.Equal(4, StaticData.HigestLevel);
        Assert.Equal(3, StaticData.StatLevels[StatType.o2]);
        Assert.Equal(3, PlayerPrefs.GetInt("O2Level"));
        // With every key wiped, the next Load falls back to defaults: zero gold and stat level 1.
        PlayerPrefs.DeleteAll();
        StaticData.Load();
        Assert.Equal(0, StaticData.GoldCurrent);
        Assert.Equal(1, StaticData.StatLevels[StatType.o2]);
    }

    [Fact]
    public void AKillCountsForTheMissionAndTheLastOneCompletesIt()
    {
        Game.Play(3);
        TaskController tasks = Game.Get<TaskController>("GameManager");
        int wins = 0;
        tasks.OnMissionComplited += () => wins++;
        Game.Get<BotController>("Orca1").healthCurrent = 0;
        Game.Get<BotController>("Shark1").healthCurrent = 0;
        // Only one of the two kills counts toward the mission target of two.
        Assert.Contains("完成: 1 / 2", Game.Run("show MissionProgress"));
        Assert.Equal(0, wins);
        Game.Get<BotController>("Shark2").healthCurrent = 0;
        Assert.Equal(1, wins);
        Assert.True(Game.Find("ScreenWin").activeSelf);
    }
}
