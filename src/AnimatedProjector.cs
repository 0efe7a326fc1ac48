/*
 * Cycles the projector material's "_ShadowTex" texture through the frames array. It shows the
 * first frame at start, then advances fps times per second and wraps back to the first frame.
 */
using UnityEngine;

[RequireComponent(typeof(Projector))]
public class AnimatedProjector : MonoBehaviour {
	public 	Texture2D[] 		frames;
	public	float				fps = 30.0f;

	private int					frameIndex;
	private Projector			projector;

	void Start () {
		projector = GetComponent<Projector> ();
		print ("1");
		NextFrame ();
		InvokeRepeating ("NextFrame", 1 / fps, 1 / fps);
	}

	void NextFrame () {
		print (projector.material);
		projector.material.SetTexture ("_ShadowTex", frames [frameIndex]);
		frameIndex = (frameIndex + 1) % frames.Length;
	}
}
