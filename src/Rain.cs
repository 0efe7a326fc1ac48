/*
 * Moves a drop sp world units along y each frame and destroys it after one second.
 */
using UnityEngine;

public class Rain : MonoBehaviour {

	public float sp;		
	public float t = 0.0f;			
	public bool wtr = false; 			
	
	void Awake () {}
	
	void Update () {
		t += Time.deltaTime;
		if (t > 1) {
			Destroy(gameObject);
		}
		transform.Translate(0, sp, 0, Space.World);
	}
}
