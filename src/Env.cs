/*
 * Keeps a rain emitter above the player and runs random showers. Update holds it at height 62 over
 * the player. While on is set, it counts raint down and calls Rain. Every tenth of a second, Rain
 * spawns three drops within 12 units on x and z, turned only about y to face the camera and
 * parented here.
 */
using UnityEngine;

public class Env : MonoBehaviour {

	public GameObject rain;
	public GameObject smoke;
	public float sp;
	public bool on = false;
	private Transform pltr;
	private Transform camtr;
	private Vector3 vu;
	private float t = 0.0f;
	private float spread;
	private GameObject go;
	public float raint = 0.0f;

	void Awake () {
		spread = 12.0f;
		vu = new Vector3(0f,10f,0f);
		pltr = GameObject.Find("Player").transform;
		camtr = GameObject.Find("Camera").transform;
	}
	
	public void Rain () {
		t += Time.deltaTime;
		if (t > 0.1f) {
			t = 0.0f;
			for (int i = 0; i < 3; i++) {
				go = Instantiate(rain, transform.position + new Vector3(Random.Range(-spread, spread), 0, Random.Range(-spread, spread)), transform.rotation);
				go.transform.LookAt(camtr);
				go.transform.rotation = Quaternion.Euler(0, go.transform.rotation.eulerAngles.y, 0);
				go.transform.parent = transform;
			}
		}
	}
	
	void Update () {
		// The integer range gives 1 to 4999, so a shower of 15 to 100 seconds starts on about one
		// frame in 4999.
		if (Random.Range(1, 5000) == 7) {
			raint = Random.Range(15f, 100f);
			on = true;
		}
		transform.position = pltr.position + vu;
		transform.position = new Vector3(transform.position.x, 62f, transform.position.z);
		if (on) {
			raint -= Time.deltaTime;
			if (raint < 0) {
				raint = 0f;
				on = false;
			}
			Rain();
		}
	}
}
