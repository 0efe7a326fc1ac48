/*
 * Shows the current mission text and a kill counter. Init reads the mission from StaticData,
 * writes a zero count and subscribes to TaskController progress, so each kill rewrites the label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionBox : MonoBehaviour {


	public Text task;
	public Text progress;
	public Task actual_task;

	public void Init (TaskController tasks)
	{
		actual_task = StaticData.GetMission();
		Debug.Log ("killer MissionBox Init :" + actual_task.Text);
		task.text = actual_task.Text;
		// Sums the kills over all types against the summed requirement, so a mission of 1 bear and
		// 2 sharks shows x / 3.
		tasks.OnProgress += delegate(Dictionary<NPCType, int> obj) {
			int total_kills = 0;
			int killed = 0;
			foreach (int item in obj.Values) {
				killed += item;
			}
			foreach (int item in actual_task.amount.Values) {
				total_kills += item;
			}
			progress.text = string.Format ("完成: {0} / {1}", killed, total_kills);
		};

		int value = 0;
		foreach (int item in actual_task.amount.Values) {
			value += item;
		}

		progress.text = "完成: 0 / " + value;
	}

	void UpdateProgress (Dictionary<NPCType, int> obj)
	{
		int value = 0;
		int killed = 0;
		foreach (int item in obj.Values) {
			killed += item;
		}
		foreach (int item in actual_task.amount.Values) {
			value += item;
		}
		progress.text = string.Format ("Completed: {0} / {1}", killed, value);
	}
}
