/*
 * Immediately loads the next scene in build order when this object wakes.
 */
using UnityEngine;

[AddComponentMenu("Abstract/Load Level on Awake")]	
public class LoadLevelOnAwake : MonoBehaviour
{
	void Awake()
	{
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
