/*
 * Stretches the x positions of UI objects to the screen aspect ratio. Awake saves the starting
 * positions first. ResizeGUI, also run on U, multiplies each saved x by screen aspect over w/h, so
 * a 4:3 layout on a 16:9 screen moves x 300 to 400.
 */
using UnityEngine;

public class Resizer : MonoBehaviour {
	
	public GameObject[] btn;
	
	private Vector3[] vbtn;
	private float cw;
	private float ch;
	private float ck;
	public float w=4.0f;
	public float h=3.0f;
	private float k=1.0f;
	
	public void ResizeGUI()
	{
		k=w/h;
		cw=Screen.width;
		ch=Screen.height;
		ck=cw/ch;

		for(int i=0;i<btn.Length;i++)
		{
			this.btn[i].transform.position = new Vector3(this.vbtn[i].x*ck/k,this.vbtn[i].y,this.vbtn[i].z);
		}
	}
	
	public void Awake ()
	{
		vbtn=new Vector3[btn.Length];
		
		for(int i=0;i<btn.Length;i++)
		{
			vbtn[i]=btn[i].transform.position;
		}
		
		ResizeGUI();
	}
	
	
	public void Update () {
		if(Input.GetKeyDown(KeyCode.U))
		{
			ResizeGUI();
		}
	}
}
