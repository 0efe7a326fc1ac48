/*
 * Show activates the panel and fills the labels with the player level from StaticData and the
 * current health, energy, hunger and air from the PlayerController instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticBox : MonoBehaviour {

	public Text level;
	public Text health;
	public Text energy;
	public Text hunger;
	public Text o2;

	public GameObject[] pod;
	public GameObject[] herd;

	public Text message_pod;
	public Text message_herd;

	public void Show ()
	{
		this.gameObject.SetActive (true);
		level.text = "关卡： " + StaticData.PlayerLevel;
		health.text = "生命值：" + PlayerController.Instance.healthCurrent;
		energy.text = "能量值： " + PlayerController.Instance.energyCurrent;
		hunger.text = "饥饿值： " + PlayerController.Instance.foodCurrent;
		o2.text = "氧气值： " + PlayerController.Instance.airCurrent;
	}
}
