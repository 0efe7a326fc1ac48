using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Refreshes only every 10th frame.
/// </summary>
public class Radar : MonoBehaviour {

	private const float MAXR = 150f;
	private const float MAXR2 = 150f;
	private GameObject[] gr;
	public GameObject[] gr2;
	private Transform pltr;
	private Transform pltr2;
	private BotController[] plc;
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

	private int FPS = 0;

	void Awake () {
		calpha = new Color(1f, 1f, 1f, 0f);
		pltr = GameObject.Find("Player").transform;
		// Bots and blips are found once; blip j is paired with bot j by array index, so gr needs
		// at least as many entries as plc.
		plc = FindObjectsOfType<BotController>();
		gr = GameObject.FindGameObjectsWithTag("RE");
		calpha2 = new Color(1f, 1f, 1f, 0f);
		a = pltr.transform.rotation.eulerAngles.y;
		a2 = pltr.transform.rotation.eulerAngles.y;
		print(gr.Length);
		print(plc.Length);
	}
	
	void Update () {
		FPS+=1;
		if(FPS >= 10){
			FPS = 0;
			transform.rotation = Quaternion.Euler(0, 0, a2);
			transform.rotation = Quaternion.Euler(0, 0, a);
			// Every blip is cleared to transparent first, so blips of destroyed bots stay hidden.
			for (int i = 0; i < gr.Length; i++) {
				gr[i].GetComponent<Image>().color = calpha;
			}
			int j = 0;
			while (j < plc.Length) {
				if (plc[j] != null) {
					if (plc[j].GetComponent<BotController>() != null) {
						if (j < plc.Length) {
							Vector3 v = plc[j].transform.position - pltr.position;
							// dist is compared with squared distance; a dist of 22500 shows bots
							// within 150 units.
							if ( v.sqrMagnitude < dist ) {
								BotController bc = plc[j];
								// Red for shark, orca or bear, yellow for npc, green for every
								// other type.
								if (bc.type == NPCType.shark || bc.type == NPCType.orca || bc.type == NPCType.bear) {
									gr[j].GetComponent<Image>().color = Color.red;
								} else if (bc.type == NPCType.npc) {
									gr[j].GetComponent<Image>().color = Color.yellow;
								} else {
									gr[j].GetComponent<Image>().color = Color.green;
								}
							} else {
								gr[j].GetComponent<Image>().color = calpha;
							}
							a = pltr.rotation.eulerAngles.y;
							// World x/z offset divided by 6: a bot 60 units east sits 10 units
							// right.
							gr[j].transform.localPosition = new Vector3(v.x/6f, v.z/6f, 0);
						}
					}
				}
				j++;
			}
		}
	}
}
