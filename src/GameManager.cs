/*
 * Runs one level. On Awake it registers as the shared Instance, loads the player's stats from
 * PlayerPrefs, enters Play, starts the player controller and shows the tutorial if it is not
 * completed. Game state and Time.timeScale change together: 0 freezes Pause, Win and Lose, and 1
 * is restored before every scene load. Win and Lose also swap the game screen for a result screen,
 * and the restart, next-level and menu methods save stats before loading the "game" or "menu"
 * scene. Stats use PlayerPrefs keys, with defaults on load and minimum values on save.
 */
using System;
using System.Runtime;
using UnityEngine;
using UnityEngine.UI;

using System.Diagnostics;
using System.Security.Cryptography;
using Random = UnityEngine.Random;

using System.Timers;


public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set unconditionally in Awake, so the most recently awakened manager is the one other scripts
	/// reach.
	/// </summary>
	public static GameManager	Instance;

	[Header("Screens")]
	public GameObject	screenGame;
	public GameObject	screenPause;
	public GameObject	screenWin;
	public GameObject	screenLose;

	public PlayerController	player_controller;

	public Text			win_reward_text;
	public TutorialController	tutorial;

	public GameManager.GameState		gameState;
	[Space(20)]
	public GameObject				PL;
	public Vector2					JoyPos;

	public enum GameState
	{
	
		Play,
		Pause,
		Win,
		Lose
	}
		
	public GameManager.PlayerData playerInfo;
	public Sprite[] star;

	void Awake() {

		Instance = this;

		LoadPlayerData ();

		// Star is reset each level and is not among the keys LoadPlayerData reads or
		// SavePlayerData writes.
		playerInfo.Star = 0;

		// Going through ChangeState sets timeScale to 1, so the level starts unpaused whatever
		// value was left before.
		ChangeState("Play");

		// Runs after playerInfo is loaded and the state is already Play.
		player_controller.Init ();

		if (!StaticData.TutorialCompleted) {
			tutorial.Show ();
		}

	}



	public void		SetJoy(Vector2 v) {
		
		JoyPos = v;

	}

	void Update() {
	
	}

	/// <summary>
	/// Matches the exact, case-sensitive strings "Play", "Pause", "Win" and "Lose". Any other
	/// string only logs a warning and leaves the state and timeScale unchanged. No screens are
	/// toggled here.
	/// </summary>
	public void ChangeState(string state) {
		
		if (state == "Play") {
			
			gameState = GameManager.GameState.Play;
			Time.timeScale = 1f;
		} else if (state == "Pause") {

            UnityEngine.Debug.Log("killer GameManger ChangeState Pause");

            // Pausing also makes the inner-ad call with argument 10 before time is frozen.
            MyAdvertisementManager.OnShowInnerAds(10);
            gameState = GameManager.GameState.Pause;
			Time.timeScale = 0f;
		} else if (state == "Win") {
			gameState = GameManager.GameState.Win;

            UnityEngine.Debug.Log("killer GameManger ChangeState Win");

			Time.timeScale = 0f;
		} else if (state == "Lose") {
			gameState = GameManager.GameState.Lose;

            UnityEngine.Debug.Log("killer GameManger ChangeState Lose");

			Time.timeScale = 0f;
		} else {
			UnityEngine.Debug.LogWarning("STATE NOT FOUND!");
		}
	}
		
	/// <summary>
	/// Saves, restores timeScale to 1, then reloads "game". A frozen timeScale would otherwise
	/// carry into the reloaded scene.
	/// </summary>
	public void LevelRestart() {

		UnityEngine.Debug.Log("killer GameManger LevelRestart");

        MyAdvertisementManager.OnShowVideoAds();
        SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel ("game");
	}

	/// <summary>
	/// LevelCurrent is bumped between two saves, so the stored value ends up incremented.
	/// MissionLevel then advances, and Win reads it to pick the reward text.
	/// </summary>
	public void LevelNext() {
		SavePlayerData ();
		playerInfo.LevelCurrent++;
		SavePlayerData ();

		Time.timeScale = 1f;

		StaticData.MissionLevel++;
		Application.LoadLevel ("game");
	}

    public void LoadMenu()
    {

        // Writes 0 to "param_level", while LoadMenulLevel writes 1. The two methods otherwise
        // differ only in log text and the order of the save and ad calls.
        PlayerPrefs.SetInt("param_level", 0);

        UnityEngine.Debug.Log("killer 广告主页 GameManager loadMenu");

        MyAdvertisementManager.OnShowInnerAds(10);
        SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel ("menu");
	}



    public void LoadMenulLevel()
    {
        PlayerPrefs.SetInt("param_level", 1);

        SavePlayerData();
        Time.timeScale = 1f;

        UnityEngine.Debug.Log("killer 广告主页 GameManager LoadMenulLevel");

        MyAdvertisementManager.OnShowInnerAds(10);

        Application.LoadLevel("menu");
    }
    /// <summary>
    /// Unlike ChangeState("Lose"), this also swaps screens and calls the ad and MIBEVO_Show hooks.
    /// </summary>
    public void Lose()
    {
        this.gameState = GameManager.GameState.Lose;

        Time.timeScale = 0f;
        screenGame.SetActive(false);
        screenLose.SetActive(true);

        UnityEngine.Debug.Log("killer 广告结算 GameManager Lose");

        MyAdvertisementManager.OnShowInnerAds(10);

        MIBEVO_Show.Instance.ShowNow();
    }

    public void Win()
    {
        UnityEngine.Debug.Log("killer 广告结算 GameManager Win");

        MyAdvertisementManager.OnShowInnerAds(10);

        gameState = GameManager.GameState.Win ;

		Time.timeScale = 0f;
		screenGame.SetActive (false);
		screenWin.SetActive(true);

		// The reward is read for the current MissionLevel before CompleteLevel runs.
		win_reward_text.text = StaticData.GetMission (StaticData.MissionLevel).Reward.ToString();

		StaticData.CompleteLevel ();


        MIBEVO_Show.Instance.ShowNow();

	}

    /// <summary>
    /// If a key is missing, LevelCurrent, LevelEnded and Score keep their current values, while XP,
    /// PLEVEL, PHEALTH, PENERGY and PFOOD fall back to 0, 1, 40, 80 and 40. LevelMax, Star, PO2 and
    /// GAMEMODE are never loaded.
    /// </summary>
    public void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        }
        if (PlayerPrefs.HasKey("LevelEnded"))
        {
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        }
        if (PlayerPrefs.HasKey("Score"))
        {
            playerInfo.Score = PlayerPrefs.GetInt("Score");
        }
        if (PlayerPrefs.HasKey("XP"))
        {
            playerInfo.XP = PlayerPrefs.GetInt("XP");
        }
        else
        {
            playerInfo.XP = 0;
        }
        if (PlayerPrefs.HasKey("PLEVEL"))
        {
            playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL");
        }
        else
        {
            playerInfo.PLEVEL = 1;
        }
        if (PlayerPrefs.HasKey("PHEALTH"))
        {
            playerInfo.PHEALTH = PlayerPrefs.GetInt("PHEALTH");
        }
        else
        {
            playerInfo.PHEALTH = 40;
        }
        if (PlayerPrefs.HasKey("PENERGY"))
        {
            playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY");
        }
        else
        {
            playerInfo.PENERGY = 80;
        }
        if (PlayerPrefs.HasKey("PFOOD"))
        {
            playerInfo.PFOOD = PlayerPrefs.GetInt("PFOOD");
        }
        else
        {
            playerInfo.PFOOD = 40;
        }
    }
    /// <summary>
    /// Before writing, PHEALTH, PENERGY and PFOOD are raised to at least 50, 75 and 50 inside
    /// playerInfo itself, so saving also changes the in-memory stats. For example, the fresh
    /// default health of 40 becomes 50 on the first save, and PENERGY 30 is stored and kept as 75.
    /// </summary>
    void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("Score", playerInfo.Score);
        if (playerInfo.PHEALTH < 50)
        {
            playerInfo.PHEALTH = 50;
        }

         PlayerPrefs.SetInt("PHEALTH", playerInfo.PHEALTH);
        if (playerInfo.PENERGY < 75)
        {
            playerInfo.PENERGY = 75;
        }

        PlayerPrefs.SetInt("PENERGY", playerInfo.PENERGY);
        if (playerInfo.PFOOD < 50)
        {
            playerInfo.PFOOD = 50;
        }

        PlayerPrefs.SetInt("PFOOD", playerInfo.PFOOD);
        PlayerPrefs.SetInt("XP", playerInfo.XP);
        PlayerPrefs.SetInt("PLEVEL", playerInfo.PLEVEL);
    }
    /// <summary>
    /// Reads the star count stored under "lvl" plus LevelCurrent, for example "lvl3", and returns 0
    /// when no entry exists.
    /// </summary>
    int GetLevelStar()
    {
        int stars = 0;
        string key = "lvl" + playerInfo.LevelCurrent.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            stars = PlayerPrefs.GetInt(key);
        }
        return stars;
    }
    /// <summary>
    /// Writes only when the key is new or the value beats the stored one, so a level's record never
    /// drops. For example, stored 2 and new 1 leaves 2.
    /// </summary>
    void SetLevelStar(int stars)
    {
        string key = "lvl" + playerInfo.LevelCurrent.ToString();
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, stars);
        }
        else
        {
            if (PlayerPrefs.GetInt(key) < stars)
            {
                PlayerPrefs.SetInt(key, stars);
                UnityEngine.Debug.Log("saved stars: ");
                UnityEngine.Debug.Log(stars);
            }
        }
    }
    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
    /// <summary>
    /// StopTime and StartTime change only timeScale, leaving gameState as it was.
    /// </summary>
    public void StopTime()
    {
        Time.timeScale = 0f;
    }
    public void StartTime()
    {
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Increments StaticData.PlayerLevel, not playerInfo.PLEVEL, which is the value SavePlayerData
    /// stores.
    /// </summary>
    public void lvl_up()
    {
        StaticData.PlayerLevel++;
    }
    /// <summary>
    /// Serializable lets Unity show and keep playerInfo's fields in the inspector.
    /// </summary>
    [Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int Score;
        public int Star;
        public int XP;
        public int PLEVEL;
        public int PHEALTH;
        public int PENERGY;
        public int PFOOD;
        public int PO2;
        public int GAMEMODE;
    }
}
