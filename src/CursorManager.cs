/*
 * Draws a chosen texture in place of the hidden system cursor on every GUI pass, following the
 * mouse. One instance, registered in Start, holds the current texture, and the static methods swap
 * it. Textures other than the default and special ones pulse in size.
 */
using UnityEngine;

[AddComponentMenu("Interface/CursorManager")]
public class CursorManager : MonoBehaviour {

	public Texture defaultCursor;
	public Texture specialCursor;
	
	Texture currentCursor;

	public static CursorManager instance;

    public static void UseDefault()
    {
        instance.currentCursor = instance.defaultCursor;
    }

    public static void UseSpecial()
    {
        instance.currentCursor = instance.specialCursor;
    }	

	public static void UseThis(Texture t)
	{
		if (t)
		{
			instance.currentCursor = t;
		}
		else
		{
			UseDefault();
		}
		
	}

    // Use this for initialization
    void Start () {
		// Only the first manager becomes the instance. A later one logs an error and leaves the
		// instance unchanged.
		if (instance) {
			Debug.LogError("Woah Nelly! Duplicate Cursor Manager!");
		} else {
			instance = this;
		}

		Screen.showCursor = false;
	}

	void OnGUI () {
		// look! mouse position, typically in the upper left
		Vector3 pos = Input.mousePosition;

		GUI.depth = -99999;
           
		float s = 1f;
		// Sin+1 spans 0 to 2, so a supplied texture's scale swings between 1 and 1.2. After the
		// 0.6 factor, the drawn size runs from 0.6 to 0.72.
		if (currentCursor != defaultCursor && currentCursor != specialCursor) {
			s = 1f + (Mathf.Sin(Time.realtimeSinceStartup * 5f) + 1) * 0.1f;
		}

		s *= 0.6f;

		Vector2 scale = new Vector2(s, s);
		// Input.mousePosition counts y up from the bottom, while GUI counts down from the top,
		// hence Screen.height - pos.y.
		GUIUtility.ScaleAroundPivot(scale, new Vector2(pos.x, Screen.height - pos.y));

		Rect r = new Rect(pos.x - (16), Screen.height - pos.y - (16), 100, 100);

		GUI.Label(r, currentCursor);
	}
}
