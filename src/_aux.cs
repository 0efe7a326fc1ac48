/*
 * Logs the distance from cam to view every frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class _aux : MonoBehaviour {


	public Transform cam;
	public Transform view;
	public void Update ()
	{
		print (Vector3.Distance (cam.position, view.position));
	}
}
