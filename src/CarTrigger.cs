/*
 * Hides the carm renderers at start. Once a collider tagged playercat has entered, every later
 * trigger entry moves car one unit forward along its own axis.
 */
using UnityEngine;



public class CarTrigger : MonoBehaviour
{
	public GameObject car;
	public GameObject[] carm;
	bool act = false;

	void Awake()
	{
		for (int i = 0; i < carm.Length; i++)
		{
			carm[i].GetComponent<Renderer>().enabled = false;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (!act && col.gameObject.tag == "playercat")
		{
			act = true;
		}
		if (act)
		{
			car.transform.Translate(Vector3.forward);
		}
	}


}
