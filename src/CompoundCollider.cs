// Compound mouse events
// Use this when you have an object made out of multiple colliders in different child objects below this one.
// Parent objects OnMouseEnter and OnMouseExit messages will then be called when the mouse enters or exits any of the colliders.

using UnityEngine;

[AddComponentMenu("Scripts/Compound Collider")]
public class CompoundCollider : MonoBehaviour
{
	private int count;

	public void CompoundOnMouseEnter()
	{
		// Only the first of overlapping enters is forwarded.
		if (count++ == 0) SendMessage("OnMouseEnter");
	}

	public void CompoundOnMouseExit()
	{
		if (--count == 0) SendMessage("OnMouseExit");
	}

	private void OnDisable()
	{
		// Exits missed while disabled must not leave the count stuck.
		count = 0;
	}
}
