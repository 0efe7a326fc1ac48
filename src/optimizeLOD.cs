/*
 * Each frame, while on, checks iupd objects tagged "lodobj" in turn, activating those within dist
 * of this object and deactivating the rest.
 */
using UnityEngine;

public class optimizeLOD : MonoBehaviour {

public float dist;
public int iupd;
public bool on;

private int x, a, b, c;

GameObject[] group1; //[1] list all objects with LOD
GameObject[] group2;
GameObject[] group3;


void Awake ()
{
// The list is collected once at Awake, so objects tagged later are not included.
group1 = GameObject.FindGameObjectsWithTag("lodobj");
}


void Update ()
{
	if (on && group1.Length > 0)
	{
	// x wraps to 0 at the end of the list; for example, 100 objects with iupd 10 means each is
	// checked every 10 frames.
	for(int i=0; i<iupd; i++)
	{
	x++;
	if (x>=group1.Length) x=0;

	if (Vector3.Distance(group1[x].transform.position,transform.position)<dist) {group1[x].SetActive(true);} else {group1[x].SetActive(false);}
	}
	}
}
}
