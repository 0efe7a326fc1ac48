/*
 * Enables this Renderer only while the Sky reports night, in edit mode too; without a Sky it logs
 * and disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderAtNight : MonoBehaviour
{
	public Sky sky;
	protected void OnEnable()
	{
		if(!sky) {
			Debug.LogError("Sky instance reference not set. Disabling script.");
			enabled = false;
		}
	}
	
	protected void Update()
	{
		GetComponent<Renderer>().enabled = sky.IsNight;
	}
}
