/*
 * Alternates the light between color0 and color1, switching 7 s after Awake and every 10 s after
 * that.
 */
using UnityEngine;

public class TrafficLight : MonoBehaviour {

public float Timer;
public float coolDown;

public bool redLight = true;

public Color color0 = Color.red;
public Color color1 = Color.green;


void Awake()
{
	GetComponent<Light>().color = color0;
	Timer = 7;
}


void Update ()
{
	if (Timer > 0) 
	{
	Timer -= Time.deltaTime;
	}
	if (Timer < 0)
	{
	 Timer = 0;
	}
	// The clamp to exactly 0 lets this equality test fire once, since changeColour resets Timer to
	// 10.
	if (Timer == 0)
	{
	changeColour();
	}
}


public void changeColour ()
{
		if (redLight == true)
		{ 
		GetComponent<Light>().color = color1;
		redLight = false;
		} 
		else 
		{
		GetComponent<Light>().color = color0;
		redLight = true;
		}
	Timer = 10;
}

}
