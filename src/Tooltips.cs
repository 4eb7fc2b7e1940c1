/*
 * Keeps a single global tooltip in static fields, set and cleared by callers. OnGUI draws it in a
 * box just below and to the right of the mouse.
 */
using UnityEngine;
public class Tooltips : MonoBehaviour {

    private static ITooltipped tooltip;
	private static bool showing;
	
	public static void InitializeStatics() {
	}

	public static void Set(ITooltipped tip) {
		showing = true;
		tooltip = tip;
	}
	public static void Unset(ITooltipped tip) {
		// Clears only if the caller still owns the tooltip, so a late Unset cannot hide a newer
		// one.
		if (tooltip == tip) {
			tooltip = null;
            showing = false;
		}
	}
	public static void UnsetAll(){
        tooltip = null;
        showing = false;
	} 
    public static void OnGUI() {
		GUI.skin = GraveyardGUI.skin;
        GUI.depth = -100;

		if (showing && tooltip != null) {
            GUI.color = tooltip.TipColor;

            Vector2 size = tooltip.TooltipSize();

            Rect r = new Rect(Input.mousePosition.x + 20, (Screen.height - Input.mousePosition.y) + 20, size.x, size.y);
            GUI.BeginGroup(r, "", "Box");
            {
                Rect rect = new Rect(20, 20, size.x - 40, size.y - 40);
				GUI.BeginGroup(rect);
				tooltip.Tooltip();
				GUI.EndGroup();
	        }
	        GUI.EndGroup();
        }
    }
}
