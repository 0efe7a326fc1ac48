/*
 * Editor helper whose Insert context-menu command places one copy of inst under every parent
 * transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlayerAuxScript : MonoBehaviour {

	public Transform[] parents;
	public GameObject inst;

	[ContextMenu ("Insert")]
	public void Insert ()
	{
		for (int i = 0; i < parents.Length; i++) {
			GameObject obj = Object.Instantiate (inst);
			obj.transform.SetParent (parents [i]);
			obj.transform.localPosition = Vector3.zero;
			// This zeroes the world rotation, not the local one.
			obj.transform.eulerAngles = Vector3.zero;
			obj.transform.localScale = Vector3.one;
		}
	}
}
