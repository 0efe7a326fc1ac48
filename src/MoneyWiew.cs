/*
 * Copies the current gold from StaticData into the label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyWiew : MonoBehaviour {

	public Text text;


	void Update ()
	{
		text.text = StaticData.GoldCurrent.ToString ();
	}
}
