/*
 * Holds the game's progress as static state and persists most of it to PlayerPrefs: gold, player
 * level, mission progress, stat upgrade levels and prices, and the mission table. Init must run
 * once first, because it builds the stat dictionaries that Save, Load and the price lookup index,
 * and then loads saved values. AddGold, CompleteLevel and LoadDefault each end by saving.
 * MissionLevel is kept only in memory.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticData {

	public static Dictionary<StatType, int> StatLevels;
	public static Dictionary<StatType, int[]> StatUpgradePrices;

	public static int GoldTotal;
	/// <summary>
	/// Init overwrites this through Load or LoadDefault, so 1000 holds only before Init runs.
	/// </summary>
	public static int GoldCurrent = 1000;

	public static int PlayerLevel = 1;
	public static int MissionLevel = 1;
	public static int HigestLevel = 1;

	public static bool TutorialCompleted = false;

	static bool loaded = false;
	/// <summary>
	/// Gold needed for each level-up, indexed by PlayerLevel - 1. GoldTotal counts progress toward
	/// the next entry.
	/// </summary>
	public static int[] GoldToLevel = new int[]
	{
		100,//1 
			130,//2 
			156,//3 
			187,//4 
			225,//5 
			270,//6 
			323,//7 
			388,//8 
			466,//9 
			559,//10
			671,//11
			805,//12
			966,//13
			1159,//14
			1391,//15
			1669,//16
			2003,//17
			2403,//18
			2884,//19
			3461,//20
			4153,//21
			4984,//22
			7177,//23
			8612,//24
			10335,//25
			12402,//26
			14882,//27
			17858,//28
			21430,//29
	};

	/// <summary>
	/// Indexed directly by MissionLevel and HigestLevel. Each entry maps target NPC types to counts
	/// and carries display text and a gold reward.
	/// </summary>
	public static Task[] MissionTasks = new Task[]{
		new Task(NPCType.bear, 9999, "存活", 0),
		new Task(NPCType.fish, 3, "找到然后吃掉3条鱼", 100),
		new Task(NPCType.orca, 1, "杀死鲸鱼", 100),
		new Task(NPCType.shark, 2, "杀死2条鲨鱼", 100),
		new Task(NPCType.bear, 1, "杀死一只北极熊", 100, true),
		new Task(NPCType.orca, 2, "杀死2条鲸鱼", 100),
		new Task(NPCType.fish, 5, "找到然后吃掉5条鱼", 100),
		new Task(new NPCType[]{NPCType.bear, NPCType.shark}, new int[]{1, 2}, "杀死1只熊和2只鲨鱼", 100),
		new Task(NPCType.shark, 6, "杀死6条鲨鱼", 100),
		new Task(NPCType.orca, 10, "杀死10条鲸鱼", 100),
		new Task(new NPCType[]{NPCType.orca, NPCType.bear, NPCType.shark}, new int[]{5, 5, 2}, "杀死5条鲸鱼，5头熊和2条鲨鱼", 100),
		new Task(NPCType.fish, 10, "找到然后吃掉10条鱼", 100),
		new Task(NPCType.shark, 12, "杀死12只鲨鱼", 100),
		new Task(NPCType.bear, 15, "杀死15只熊", 100, true),
		new Task(NPCType.orca, 17, "杀死17条鲸鱼", 100),
		new Task(NPCType.fish, 20, "找到然后吃掉20条鱼", 100),
	};

	public static void AddGold (int value)
	{
		GoldTotal += value;
		GoldCurrent += value;
		// At most one level is gained per call and the excess carries over: level 1 with GoldTotal
		// 90 plus 50 gives 140 > 100, leaving 40 at level 2. The guard stops levelling at 30, past
		// the 29 thresholds.
		if (PlayerLevel <= GoldToLevel.Length && GoldTotal > GoldToLevel [PlayerLevel - 1]) {
			GoldTotal -= GoldToLevel [PlayerLevel - 1];
			PlayerLevel++;
		}
		Save ();
	}

	public static void Init ()
	{
		// Repeat calls do nothing, so saved values are never reloaded over live ones.
		if (loaded) {
			return;
		}

		StatLevels = new Dictionary<StatType, int> ();
		StatLevels.Add (StatType.health, 1);
		StatLevels.Add (StatType.energy, 1);
		StatLevels.Add (StatType.hunger, 1);
		StatLevels.Add (StatType.o2, 1);

		StatUpgradePrices = new Dictionary<StatType, int[]> ();
		StatUpgradePrices.Add (StatType.health, new int[]{200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100});
		StatUpgradePrices.Add (StatType.energy, new int[]{200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100});
		StatUpgradePrices.Add (StatType.hunger, new int[]{200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100});
		StatUpgradePrices.Add (StatType.o2, new int[]{200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100});



		// Load writes into StatLevels, so the dictionaries must exist before it runs.
		Load ();
		loaded = true;
	}

	public static void CompleteLevel ()
	{
		// Rewards and unlocks the next mission only when the player is on the highest unlocked
		// mission and that mission is below the table length. For example, MissionLevel 3 with
		// HigestLevel 3 adds mission 3's 100 gold and unlocks mission 4.
		if (MissionLevel == HigestLevel && HigestLevel != MissionTasks.Length) {
			AddGold (GetMission (MissionLevel).Reward);
			HigestLevel++;
		}
		Save ();
	}

	public static int GetUpgradePrice (StatType type)
	{
		// Stat levels start at 1, so level 1 reads index 0 (200) and level 10 reads the last
		// price.
		return StatUpgradePrices [type] [StatLevels [type] - 1];
	}

	public static Task GetMission (int missionID)
	{
		return MissionTasks [missionID];
	}

	public static Task GetMission ()
	{
		return MissionTasks [MissionLevel];
	}


	public static void Save ()
	{
		PlayerPrefs.SetInt ("GoldCurrent", GoldCurrent);
		PlayerPrefs.SetInt ("GoldTotal", GoldTotal);
		PlayerPrefs.SetInt ("PlayerLevel", PlayerLevel);
		PlayerPrefs.SetInt ("HigestLevel", HigestLevel);

		PlayerPrefs.SetInt ("TutorialCompleted", TutorialCompleted ? 1 : 0);


		PlayerPrefs.SetInt ("HealthLevel", StatLevels [StatType.health]);
		PlayerPrefs.SetInt ("EnergyLevel", StatLevels [StatType.energy]);
		PlayerPrefs.SetInt ("HungerLevel", StatLevels [StatType.hunger]);
		PlayerPrefs.SetInt ("O2Level", StatLevels [StatType.o2]);
	}

	public static void Load ()
	{
		// A missing GoldCurrent key marks a first run. The defaults are then written, so later
		// loads find the key.
		if (!PlayerPrefs.HasKey ("GoldCurrent")) {
			LoadDefault ();
			return;
		}
		GoldCurrent = PlayerPrefs.GetInt ("GoldCurrent");
		GoldTotal = PlayerPrefs.GetInt ("GoldTotal");
		PlayerLevel = PlayerPrefs.GetInt ("PlayerLevel");
		HigestLevel = PlayerPrefs.GetInt ("HigestLevel");

		TutorialCompleted = PlayerPrefs.GetInt ("TutorialCompleted") == 1;

		StatLevels [StatType.health] = PlayerPrefs.GetInt ("HealthLevel");
		StatLevels [StatType.energy] = PlayerPrefs.GetInt ("EnergyLevel");
		StatLevels [StatType.hunger] = PlayerPrefs.GetInt ("HungerLevel");
		StatLevels [StatType.o2] = PlayerPrefs.GetInt ("O2Level");


	}

	/// <summary>
	/// Resets gold to 0 and every level to 1. TutorialCompleted keeps its current value.
	/// </summary>
	public static void LoadDefault ()
	{
		GoldCurrent = 0;
		GoldTotal = 0;
		PlayerLevel = 1;
		HigestLevel = 1;
		StatLevels [StatType.health] = 1;
		StatLevels [StatType.energy] = 1;
		StatLevels [StatType.hunger] = 1;
		StatLevels [StatType.o2] = 1;

		Save ();
	}
}

public class Task
{
	public Dictionary<NPCType, int> amount;
	public string Text;
	public int Reward;
	public bool got_zone = false;

	public Task ()
	{
		amount = new Dictionary<NPCType, int> ();
	}

	/// <summary>
	/// Pairs types[i] with count[i] for each i below count.Length. A repeated type makes
	/// Dictionary.Add throw.
	/// </summary>
	public Task (NPCType[] types, int[] count, string text, int reward, bool got_zone = false)
	{
		amount = new Dictionary<NPCType, int> ();
		for (int i = 0; i < count.Length; i++) {
			amount.Add (types [i], count [i]);
		}
		Text = text;
		Reward = reward;
		this.got_zone = got_zone;
	}

	public Task (NPCType type, int count, string text, int reward, bool got_zone = false)
	{
		amount = new Dictionary<NPCType, int> ();
		amount.Add (type, count);
		Text = text;
		Reward = reward;
		this.got_zone = got_zone;
	}
}
