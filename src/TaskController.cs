/*
 * Tracks mission kills. Init zeroes the per-type counters, subscribes to each BotController
 * present at that moment and loads the current mission's targets. Each bot death updates the
 * counts, raises OnProgress and fires OnMissionComplited whenever every target count is met.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskController : MonoBehaviour {

	/// <summary>
	/// The empty default delegates let these events be raised with no subscribers.
	/// </summary>
	public event System.Action OnMissionComplited = delegate { };
	public event System.Action<Dictionary<NPCType, int>> OnProgress = delegate { };

	private Dictionary<NPCType, int> killed;
	private Dictionary<NPCType, int> request_to_kill;

	public List<Transform> quest_marks;

	public Transform target {
		get {
			return quest_marks [StaticData.MissionLevel];
		}
	}

	public void Init ()
	{
		NPCType[] types = new NPCType[]{ NPCType.fish, NPCType.shark, NPCType.orca, NPCType.bear, NPCType.whale };
		killed = new Dictionary<NPCType, int> ();
		request_to_kill = new Dictionary<NPCType, int> ();
		foreach (NPCType item in types) {
			killed.Add (item, 0);
			request_to_kill.Add (item, 0);
		}
		var bots = FindObjectsOfType<BotController> ();
		foreach (BotController bot in bots) {
			bot.OnDeath += OnKill;
		}
		AceptMission ();
	}

	void AceptMission ()
	{
		int level = StaticData.MissionLevel;
		foreach (var item in StaticData.MissionTasks[level].amount) {
			request_to_kill [item.Key] = item.Value;
		}
	}

	void OnKill (NPCType type)
	{
		// Kills of types the mission doesn't require aren't counted, but progress is still raised.
		// A type outside the five initialised ones would throw.
		if (request_to_kill [type] > 0) {
			killed [type]++;
		}
		OnProgress (killed);
		CheckWin ();
	}

	void CheckWin ()
	{
		bool complete = true;
		foreach (var item in request_to_kill) {
			if (killed [item.Key] < item.Value) {
				complete = false;
			}
		}
		if (complete) {
			OnMissionComplited ();
		}
	}
}
