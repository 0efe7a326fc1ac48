using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example host as a player would, from a fresh profile and a seeded Random.</summary>
public static class Game
{
    static readonly StringBuilder console = new StringBuilder();

    /// <summary>No saved progress; the host started in "menu", whose console it returns. The tutorial
    /// is done unless asked for.</summary>
    public static string Fresh(bool tutorialDone = true, int highestLevel = 1)
    {
        Runtime.Output = line => console.AppendLine(line);
        PlayerPrefs.DeleteAll();
        StaticData.Init();
        StaticData.Load();
        StaticData.TutorialCompleted = tutorialDone;
        StaticData.HigestLevel = highestLevel;
        StaticData.Save();
        Time.timeScale = 1;
        Time.time = 0;
        Time.frameCount = 0;
        Random.InitState(7);
        console.Clear();
        Host.Start();
        return console.ToString();
    }

    /// <summary>Fresh, then the mission from the level list.</summary>
    public static void Play(int level, bool tutorialDone = true)
    {
        Fresh(tutorialDone);
        Run("click Play", "click Level" + level);
    }

    /// <summary>Runs typed commands and returns what the console printed.</summary>
    public static string Run(params string[] commands)
    {
        console.Clear();
        foreach (string command in commands)
            Host.Run(command);
        return console.ToString();
    }

    public static GameObject Find(string name) => Runtime.Objects.First(g => g.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static PlayerController Player => PlayerController.Instance;

    /// <summary>Puts the player at a place, as swimming there would.</summary>
    public static void Put(Vector3 position, float seconds = 0.1f)
    {
        Find("Player").transform.position = position;
        Get<UnityEngine.UI.Slider>("Height").value = position.y;
        Run("wait " + seconds);
    }

    public static void Put(string name, float seconds = 0.1f) => Put(Find(name).transform.position, seconds);
}
