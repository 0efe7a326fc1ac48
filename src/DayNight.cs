/*
 * Runs a game clock and lights the scene from it. Each frame adds 120 times the frame time to t,
 * and once t passes 60 one game minute elapses, so a minute lasts about half a real second. The
 * minute counter gt, not hour, drives sun colour, sun intensity and ambient light, and the Env
 * component's on flag dims them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNight : MonoBehaviour {

	const float SPEED = 120.0f; 	
	public int min = 0;				
	public int hour;			
	float t = 0.0f;	
	public float gt = 0.0f;	
	float lt = 0.0f;	
	public Light sun; 			
	public Color col;
	public Text txt;
	public Text txtb;
	private float cr;
	private float cg;
	private float cb;
	private float ca;
	private Env env;
	
	void Awake () {
		env = GameObject
				.Find("Env")
				.GetComponent<Env>();
		min = 0;
		hour = 14;
	}

	void Update () {
		t += SPEED*Time.deltaTime;
		if (t > 60) {
			t = 0;
			gt++;
			if (gt >= 1440) {gt = 0;}
			min++;
			if (min >=60 ) {
				min = 0;
				hour++;
				if (hour >=24 ) {
					hour = 0;

				}
			}
			// Zero-pads each part to two digits, so hour 9 and min 5 give 09:05.
			txt.text = ( hour/10).ToString() + (hour%10).ToString() + ":" + (min/10).ToString() + (min%10).ToString();
			txtb.text = txt.text;
		}
		
		// lt is 0 at gt 720 and 2160 at gt 0; with env off, red at lt 2160 is (55+308.6)/256,
		// which the clamp below cuts to 1.
		lt = Mathf.Abs(gt - 720) * 3.0f;
		if (env.on) {
			cr = (55.0f + (lt / 7.0f))/450.0f;
			cg = (55.0f + (lt / 10.0f))/450.0f;
			cb = (60.0f + (lt / 12.0f))/450.0f;
		} else {
			cr = (55.0f + (lt / 7.0f))/256.0f;
			cg = (55.0f + (lt / 10.0f))/256.0f;
			cb = (60.0f + (lt / 12.0f))/256.0f;
		}
		if (cr > 1) {cr = 1.0f;}
		else if (cr < 0) {cr = 0.0f;}
		if (cg > 1) {cg = 1.0f;}
		else if (cg < 0) {cg = 0.0f;}
		if (cb > 1) {cb = 1.0f;}
		else if (cb < 0) {cb = 0.0f;}
		
		col = new Color(cr,cg,cb);
		
		cr = col.r*256f;
		cg = col.g*256f;
		cb = col.b*256f;
		sun.color = col;
		ca = 0.17f + lt/2000;
		sun.intensity = ca;
		ca = 0.23f + lt/3000;

		if (env.on) {
			ca = 0.1f + lt/4000;
		} else {
			ca = 0.2f + lt/3000;
		}
		RenderSettings.ambientLight = new Color(ca,ca,ca);
		
	}
}
