/*
 * Runs the main menu. It shows or hides panels by moving them off screen, marks level buttons by
 * progress read from StaticData, and loads the game scene with the chosen mission level. Start
 * calls StaticData.Init before UpdateStars reads HigestLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public RectTransform MainMenu;
    public RectTransform LevelMenu;
    public Sprite blocked;
    public Sprite[] star;
    public GameObject[] lvlButton;
    public GameObject textLoading;
    public Sprite lvl_comlete;
    public Sprite lvl_unlock;
    public Sprite lvl_lock;
    [System.Serializable]
    public struct PlayerData
    {
        public int LevelCurrent; // lvl before endgame menu
        public int LevelEnded;// lvl actually ended
        public int LevelMax;  //count of levels
        public int Score;    // final score
        public int GAMEMODE;  // story mode, or  survival
    }
    public PlayerData playerInfo;

    void Start()
    {
        StaticData.Init();
        HidePanel(LevelMenu);
        // The level menu opens directly when the stored param_level value is 1.
        if (PlayerPrefs.GetInt("param_level") == 1)
            ShowPanel(LevelMenu);
        UpdateStars(lvlButton.Length);
        Debug.Log("killer MenuManager Start");

        MyGameManagerController.GetInstance();
    }

    public void SetGameMode(int a)
    {
        playerInfo.GAMEMODE = a;
    }

    public void ShowPanel(RectTransform panelRect)
    {
        panelRect.anchoredPosition = new Vector2(0, 0);
    }

    public void HidePanel(RectTransform panelRect)
    {
        // Hidden panels are moved 10000 units to the right rather than deactivated.
        panelRect.anchoredPosition = new Vector2(10000, 0);
    }

    public void LoadLevel(int levelID)
    {
        StaticData.MissionLevel = levelID;
        textLoading.GetComponent<Text>().enabled = true;

        Application.LoadLevel("game");
    }


    public void LoadSurvival()
    {
        // Mission level 0 selects survival in the same game scene.
        StaticData.MissionLevel = 0;
        textLoading.GetComponent<Text>().enabled = true;

        Application.LoadLevel("game");
    }




    /// <summary>
    /// Sets the sprite of each level button by whether the level is locked, unlocked or completed
    /// </summary>
    void UpdateStars(int n)
    {
        for (int i = 0; i < n; i++)
        {
            // Example with HigestLevel 3: buttons 0 and 1 show completed, 2 shows unlocked, and 3
            // onward show locked with their text hidden.
            if (i > StaticData.HigestLevel - 1)
            {
                lvlButton[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
                lvlButton[i].GetComponent<Image>().sprite = lvl_lock;
                continue;
            }
            if (i == StaticData.HigestLevel - 1)
            {
                lvlButton[i].GetComponent<Image>().sprite = lvl_unlock;
                continue;
            }
            lvlButton[i].GetComponent<Image>().sprite = lvl_comlete;
        }
    }

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }




    /// <summary>
    /// Wipes every saved PlayerPrefs value and can be run from the component's context menu as
    /// CLEAR.
    /// </summary>
    [ContextMenu("CLEAR")]
    public void Reset()
    {
        PlayerPrefs.DeleteAll();
    }
}
