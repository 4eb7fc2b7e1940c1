/*
 * Keeps a ring buffer of the last sampleSize instantaneous frame rates and shows their average in
 * displayRect.
 */
using UnityEngine;

[AddComponentMenu("Tests/FPS Display")]
public class FPSDisplay : MonoBehaviour {
	public int sampleSize = 100;
	public Rect displayRect = new Rect();
	
	float[] sample;
	int i;
	
	void Start() {
		sample = new float[sampleSize];
	}
	
	void Update() {
		sample[i++ % sampleSize] = 1.0f / Time.deltaTime;
	}
	
	void OnGUI() {
		float fps = 0f;
		foreach(float f in sample) {
			fps += f;
		}
		// Unfilled slots count as zero, so 50 frames at 60 fps with sampleSize 100 show 30.
		fps /= sampleSize;
		
		GUI.Box(displayRect, "FPS: " + fps.ToString("f2"));
	}
}
