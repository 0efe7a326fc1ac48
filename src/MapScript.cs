/*
 * Keeps a minimap marker over the player by scaling the player's x/z offset from the map centre
 * into the marker's anchored position every frame.
 */
using UnityEngine;

public class MapScript : MonoBehaviour {

	public RectTransform borders;
	public RectTransform handler;

	public Transform player;
	Vector2 devider;

	public Vector2 map_centre;
	public Vector2 map_size;

	public Vector2 magic_number = new Vector2(1.7f, 1.7f);
	// Use this for initialization
	public void Start () {
		devider = new Vector2(map_size.x / borders.sizeDelta.x, 
								map_size.y / borders.sizeDelta.y);	
	}
	
	void SetHandlerPlace () {
		tmpVect2.Set (player.position.x, player.position.z);
		Vector2 delta = tmpVect2 - map_centre;
		// For example, with devider 5 and magic_number 1.7, a player 100 units along x from the
		// centre puts the marker at x = 100 / 8.5 ≈ 11.8.
		tmpVect2.Set (
			delta.x / (devider.x * magic_number.x),
			delta.y / (devider.y * magic_number.y));
		handler.anchoredPosition = tmpVect2;
	}
	Vector2 tmpVect2 = new Vector2 ();
	// Update is called once per frame
	void Update () {
		SetHandlerPlace ();
	}
}
