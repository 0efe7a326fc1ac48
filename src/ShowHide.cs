/*
 * Each frame, activates btn1 and btn2 when any object in menu is active and deactivates both when
 * none is, calling SetActive only on a change.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {

	public GameObject[] menu;
	public GameObject btn1;
	public GameObject btn2;
	private bool b;
	private int i;
	
	void Update () {
		b=false;
		foreach(GameObject item in menu)
		{
			if(item.activeSelf == true)
			{
				b=true;
			}
		}
		if(b)
		{
			if (btn1.activeSelf == false)
			{
				btn1.SetActive(true);
			}
			if (btn2.activeSelf == false)
			{
				btn2.SetActive(true);
			}
		}
		else
		{
			if (btn1.activeSelf == true)
			{
				btn1.SetActive(false);
			}

			if (btn2.activeSelf == true)
			{
				btn2.SetActive(false);
			}
		}
	}
}
