/*
 * Shows a bot's health as segments, switching on ind or indb for each one, and turns to face the
 * object named Camera.
 */
using UnityEngine;

public class HealthIndicator : MonoBehaviour
{

	GameObject p;

	public BotController botc;
	public GameObject[] ind;
	public GameObject[] indb;

	public float proc;

	void Awake()
	{
		p = GameObject.Find("Camera");
	}

	void Update()
	{
		for (int i = 0; i < ind.Length; i++)
		{
			// Example with 10 segments: 55 of 100 gives 5.4, lighting segments 0 to 5, while
			// exactly 50% gives 4.9, lighting five.
			proc = ((float)botc.healthCurrent / botc.healthMax) * 10 - 0.1f;
			
			if (proc > i)
			{
				ind[i].SetActive(true);
				indb[i].SetActive(false);
			}
			else
			{
				ind[i].SetActive(false);
				indb[i].SetActive(true);
			}

			
		}
		transform.LookAt(p.transform.position);
	}
}
