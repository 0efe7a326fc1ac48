/*
 * Draws nearby bots as coloured blips on a radar image. Every tenth frame it makes all blips
 * transparent. Then, for each bot whose squared distance from the player is under dist, it tints
 * the paired blip red for shark, orca or bear, yellow for npc and green otherwise. Each blip, in
 * range or not, is placed at the bot's x and z offset divided by 6, so a bot 30 east and 60 north
 * sits at (5, 10).
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour {

	private const float MAXR = 150f;
	private const float MAXR2 = 150f;
	private GameObject[] blips;
	public GameObject[] gr2;
	private Transform pltr;
	private Transform pltr2;
	private BotController[] bots;
	public GameObject[] plc2;
	public float dist;
	public float dist2;
	private Color calpha;
	private Color calpha2;
	private float x;
	private float y;
	private float a;
	private float x2;
	private float y2;
	private float a2;

	private int frames = 0;

	void Awake () {
		calpha = new Color(1f, 1f, 1f, 0f);
		pltr = GameObject.Find("Player").transform;
		// Bots and blips are found once; blip j is paired with bot j by array index, so blips need
		// at least as many entries as bots.
		bots = FindObjectsOfType<BotController>();
		blips = GameObject.FindGameObjectsWithTag("RE");
		calpha2 = new Color(1f, 1f, 1f, 0f);
		a = pltr.transform.rotation.eulerAngles.y;
		a2 = pltr.transform.rotation.eulerAngles.y;
		print(blips.Length);
		print(bots.Length);
	}
	
	void Update () {
		frames+=1;
		if(frames >= 10){
			frames = 0;
			transform.rotation = Quaternion.Euler(0, 0, a2);
			// a holds the player yaw stored during the previous pass, or at Awake, so the disc
			// turns one pass behind the player.
			transform.rotation = Quaternion.Euler(0, 0, a);
			for (int i = 0; i < blips.Length; i++) {
				blips[i].GetComponent<Image>().color = calpha;
			}
			int j = 0;
			while (j < bots.Length) {
				if (bots[j] != null) {
					if (bots[j].GetComponent<BotController>() != null) {
						if (j < bots.Length) {
							Vector3 v = bots[j].transform.position - pltr.position;
							// dist is compared with a squared length, so 900 gives a 30-unit
							// range.
							if ( v.sqrMagnitude < dist ) {
								BotController bc = bots[j];
								if (bc.type == NPCType.shark || bc.type == NPCType.orca || bc.type == NPCType.bear) {
									blips[j].GetComponent<Image>().color = Color.red;
								} else if (bc.type == NPCType.npc) {
									blips[j].GetComponent<Image>().color = Color.yellow;
								} else {
									blips[j].GetComponent<Image>().color = Color.green;
								}
							} else {
								blips[j].GetComponent<Image>().color = calpha;
							}
							a = pltr.rotation.eulerAngles.y;
							blips[j].transform.localPosition = new Vector3(v.x/6f, v.z/6f, 0);
						}
					}
				}
				j++;
			}
		}
	}
}
