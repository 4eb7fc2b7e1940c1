/*
 * Forwards mouse hover to the parent MoveToDayEnd. When a mouse button is released over this
 * collider while tools are allowed, it calls the parent's Go.
 */
using UnityEngine;

[AddComponentMenu("Scripts/MoveToDayEndCollider")]
public class MoveToDayEndCollider : MonoBehaviour
{
	public MoveToDayEnd moveToDayEndParent;
	
	void OnMouseEnter()
	{
		moveToDayEndParent.Highlight(true);
	}

	void OnMouseExit()
	{
		moveToDayEndParent.Highlight(false);
	}
	
	void Update()
	{
		if (!Tutorials.SpecialSquareAllowed())
		{
			return;
		}
		
		if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
		{
			if (!InterfaceStates.CursorOccluded && InterfaceStates.AllowedAction(InterfaceAction.TOOLS))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				// The ray is capped at the distance from the camera to this object.
				if (collider.Raycast(ray, out hit, (Camera.main.transform.position - transform.position).magnitude))
				{
					moveToDayEndParent.Go();
				}
			}
		}
	}
}
