/*
 * Fades a GUI texture's alpha to zero after scene start, subtracting deltaTime/fadeInOverSeconds/2
 * each frame, so an alpha of 0.5 clears in fadeInOverSeconds.
 */
using UnityEngine;
using System.Collections;

public class SimpleStartFade : MonoBehaviour {
	
	public GUITexture blackness;
	public float fadeInOverSeconds;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(FadeIn ());
	}
	
	IEnumerator FadeIn(){
		while ( blackness.color.a > 0 ) {
			blackness.color =
				new Color(0.5f,0.5f,0.5f,
						  blackness.color.a-(Time.deltaTime/fadeInOverSeconds/2.0f));
			yield return 1;
		}
	}
}
