/*
 * Makes the object wander around its start position at a constant height. It picks a random target
 * within maxDist and moves there at one unit per second while easing its rotation to face the
 * target. On arrival it picks a new target.
 */
using UnityEngine;

public class FishMovements : MonoBehaviour {

	public Vector3 startingPoint;
	public float maxDist;
	public Vector3	rndShift;

	// Use this for initialization
	void Start () {
		this.startingPoint = this.transform.position;

		rndShift = startingPoint + maxDist * Random.insideUnitSphere;
		rndShift.y = startingPoint.y;

	}
	
	// Update is called once per frame
	void Update () {

		if (Vector3.Distance (transform.position, rndShift) >  0.1f) {
			transform.position = Vector3.MoveTowards (transform.position, rndShift, Time.deltaTime);
			Quaternion	rotate = Quaternion.LookRotation (rndShift - transform.position);

			transform.rotation = Quaternion.Lerp (transform.rotation, rotate, Time.deltaTime);
		} else {
			rndShift = startingPoint + maxDist * Random.insideUnitSphere;
			rndShift.y = startingPoint.y;
		}
	}

	void OnCollisionEnter (Collision collision)
	{

		Debug.Log ("Collision");
		foreach (ContactPoint contact in collision.contacts) {
			// Each contact overwrites the target, so only the last contact's normal counts. It
			// sets a target maxDist away from the hit surface at the start height.
			rndShift = transform.position + maxDist * contact.normal;
			rndShift.y = startingPoint.y;
		}
	}
}
