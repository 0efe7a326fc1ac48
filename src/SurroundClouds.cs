using UnityEngine;

public class SurroundClouds : MonoBehaviour {
	private GameObject	theGod;

	// Use this for initialization
	void Start () {
		this.theGod = GameObject.Find ("God");
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the object named God on x and z only, keeping its own height.
		transform.position = new Vector3 (theGod.transform.position.x, transform.position.y, theGod.transform.position.z);
	}
}
