/*
 * Once 6 seconds have passed, moves the object upward at 230 units/s; at 10 seconds it allows the
 * level-gate messages and destroys itself.
 */
using UnityEngine;

public class TutorSc : MonoBehaviour {
    float t;
	
	// Update is called once per frame
	void Update () {
        t += Time.deltaTime;
	    if (t>6)
	    {
            transform.localPosition += new Vector3(0, 230*Time.deltaTime, 0);
	    }
        if (t > 10)
        {
            PlayerController.Instance.mission_text_shown = true;
            Destroy(gameObject);
        }

	}
}
