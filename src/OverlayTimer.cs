/*
 * Shows a cooldown: the referenced button stays disabled while a radial fill drains over time
 * seconds, and is then re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverlayTimer : MonoBehaviour {

	public Image img;
	public float time;
	public Button refered_button;

	public void Show ()
	{
		this.gameObject.SetActive (true);
		img.fillAmount = 1;
		refered_button.enabled = false;
		if (refered_button.gameObject.activeInHierarchy) {
			StartCoroutine ("timer");
		}
	}

	IEnumerator timer ()
	{
		float value = time;
		float img_value = 1;
		while (value > 0) {
			value -= Time.deltaTime;
			// The fill falls by this frame's share of time, for example to 0.5 after two of four
			// seconds. Because it uses scaled time, it stalls while timeScale is 0.
			img_value -= (Time.deltaTime / time);
			img.fillAmount = img_value;
			yield return null;
		}
		this.gameObject.SetActive (false);
		refered_button.enabled = true;
	}
}
