/*
 * Destroys its game object once more than lifeTime seconds of game time have passed since Start.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
	public float lifeTime = 5.0f;
	private float startTime;

	private void Start()
	{
		startTime = Time.time;
	}

	private void Update()
	{
		float dTime = Time.time - startTime;
		if (dTime > lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
