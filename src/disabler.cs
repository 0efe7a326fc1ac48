/*
 * Each time it is enabled, deactivates its GameObject five seconds later.
 */
using UnityEngine;
using System.Collections;

public class disabler : MonoBehaviour {

	void OnEnable () {
		StartCoroutine ("hide");
	}

	IEnumerator hide () {
		yield return new WaitForSeconds (5);
		gameObject.SetActive (false);
	}
}
