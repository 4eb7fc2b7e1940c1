/*
 * Tips the object 90 degrees about its local x axis over fallTime, or over tractorFallTime for the
 * tractor, then destroys it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/TreeEffect")]
public class TreeEffect : MonoBehaviour {
	
	public float fallTime = 1.5f;
	public float tractorFallTime = 0.6f;
	public AudioClip fallSound;
	
	/* Leaves the grid at once, falls away from Mr. Jones, then is gone. */
	public IEnumerator DoFall(bool tractor) {
		SquareItem item = (SquareItem)GetComponent(typeof(SquareItem));
		// The square is cleared only if it still points at this item, so any other item there is
		// left alone.
		if (item && item.square && item.square.item == item) {
			item.square.item = null;
		}
		if (fallSound) AudioSource.PlayClipAtPoint(fallSound, transform.position);
		
		Vector3 away = transform.position - Player.transform.position;
		away.y = 0f;
		if (away.sqrMagnitude > 0.001f) transform.rotation = Quaternion.LookRotation(away);
		
		float time = tractor ? tractorFallTime : fallTime;
		float angle = 0f;
		for (float t = 0f; t < time; t += Time.deltaTime) {
			// The angle grows with the square of the elapsed fraction, so the fall speeds up; each
			// frame rotates only by the difference from the previous angle.
			float next = 90f * (t / time) * (t / time);
			transform.Rotate(new Vector3(next - angle, 0f, 0f));
			angle = next;
			yield return null;
		}
		// Finishes at exactly 90 degrees, whatever angle the last frame reached.
		transform.Rotate(new Vector3(90f - angle, 0f, 0f));
		Destroy(gameObject);
	}
}
