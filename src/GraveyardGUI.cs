/*
 * Static immediate-mode GUI helpers shared by the game's screens: divider rules, item like/dislike
 * rows, the markup row, money formatting, mouse hit tests and a toolbar whose selected tab can be
 * clicked off. Callers invoke these from their own OnGUI, after InitializeStatics has stored the
 * skin whose named styles the helpers reference. Cash formats the money figures shown by
 * IconLikesList.
 */
using UnityEngine;

[AddComponentMenu("Interface/Graveyard GUI")]
public class GraveyardGUI : MonoBehaviour {
	public static void InitializeStatics(GUISkin skin){
		GraveyardGUI.skin = skin;
	}
	
	static public GUISkin skin;
	static public Texture everythingElse;
	
	/// <summary>
	/// Draws three labels in one row, a left cap, a center and a right cap, 5 pixels apart, styled
	/// by the skin's HorizontalRule styles.
	/// </summary>
	public static void HorizontalRule(){
		GUILayout.BeginHorizontal();
		
		GUILayout.Label("","HorizontalRuleLeft");
		GUILayout.Space(5);
		GUILayout.Label("","HorizontalRuleCenter");
		GUILayout.Space(5);
		GUILayout.Label("","HorizontalRuleRight");
		
		GUILayout.EndHorizontal();	
	}
	
	/// <summary>
	/// Draws one row per item: a 50x50 icon, then a description and a bonus, green for likes and
	/// red for dislikes. Verbose picks the long description and the larger style; otherwise the
	/// short name sits above the bonus. GUI.color is reset to white after each bonus so later
	/// controls are not tinted.
	/// </summary>
	public static void IconLikesList( SquareItemType[] list, bool likes, bool verbose, Job job ){
		foreach( SquareItemType s in list ){
			GUILayout.BeginHorizontal();
			GUILayout.Label(s.Icon,"ResizableWell",GUILayout.Width(50),GUILayout.Height(50));
		
			if( !likes ){
				// The last layout rect is only final during Repaint, so the red X is laid over the
				// icon only then.
				if( Event.current.type == EventType.Repaint ) {
					Rect i  = GUILayoutUtility.GetLastRect();
					GUI.Label( i , "" , "redX" );
				}
			}
		
			if( verbose ){
				if( likes ){
					GUILayout.Label(s.LikeDescription, GUILayout.Width(200));
					GUI.color = Color.green;
					GUILayout.Label("+$" + Cash(Value.ScoreItem( s , job )), "BonusLarge" );
					GUI.color = Color.white;
				} else {
					GUILayout.Label(s.DislikeDescription, GUILayout.Width(200));
					GUI.color = Color.red;
					// The score is negated before formatting so the sign comes only from the "-$"
					// prefix; a dislike scored at -500 shows "-$500".
					GUILayout.Label("-$" + Cash(-Value.ScoreItem( s , job )), "BonusLarge" );
					GUI.color = Color.white;				
				}
			} else {
				GUILayout.BeginVertical();
				if( likes ){
					GUILayout.Label(s.ShortName);
					GUI.color = Color.green;
					GUILayout.Label("+$" + Cash(Value.ScoreItem( s , job )), "BonusSmall" );
					GUI.color = Color.white;
				} else {
					GUILayout.Label(s.ShortName);
					GUI.color = Color.red;
					GUILayout.Label("-$" + Cash(-Value.ScoreItem( s , job )), "BonusSmall" );
					GUI.color = Color.white;		
				}
				GUILayout.EndVertical();
			}
			GUILayout.EndHorizontal();
		}
		
	}
	
	/// <summary>
	/// Rounds to the nearest whole number and shortens exact thousands: 2000 gives "2K", 12000
	/// gives "12K", 1500 gives "1,500", and 999.6 rounds to 1000 and gives "1K". Zero is returned
	/// as "0" because the "#,###" pattern writes nothing for zero.
	/// </summary>
	public static string Cash( float x ){
		int roundedValue = Mathf.RoundToInt(x);
		
		if( roundedValue == 0 ){
			return "0";
		}
		
		if(roundedValue >= 1000 && roundedValue % 1000 == 0){
			roundedValue = roundedValue/1000;
			return string.Format("{0:#,###}K",roundedValue);
		}
		
		return string.Format("{0:#,###}",roundedValue);
	}
	/// <summary>
	/// Uses the same rounding and grouping as Cash but never shortens to K, so 2000 gives "2,000".
	/// </summary>
	public static string CashNoK( float x ){
		int roundedValue = Mathf.RoundToInt(x);
		
		if( roundedValue == 0 ){
			return "0";
		}
		
		return string.Format("{0:#,###}",roundedValue);
	}
	
	public static void EverythingElse(bool verbose){
		// The markup multiplier is shown as a percentage, so a multiplier of 1.5 becomes 150.
		EverythingElse(verbose, Difficulty.Get().markupMultiplier * 100.0f);
	}
	public static void EverythingElse(bool verbose, float percent ){
		GUILayout.BeginHorizontal();
		GUILayout.Label(everythingElse,"ResizableWell",GUILayout.Width(50),GUILayout.Height(50));
			
		if( verbose ){
			GUILayout.Label("Normal items at a markup:", GUILayout.Width(200));
			GUILayout.Label(percent.ToString("G7")+"%", "BonusLarge" );
		} else {
			GUILayout.BeginVertical();
			GUILayout.Label("Normal Markup");
			GUILayout.Label(percent.ToString("G7")+"%", "BonusSmall" );
			GUILayout.EndVertical();
		}
		GUILayout.EndHorizontal();
	}
	
	// If a point is over any area in reference
	public static bool MouseOver( Rect r, IntVector2 offset ){
		int x, y;
		x = (int)Input.mousePosition.x;
		y = Screen.height - (int)Input.mousePosition.y;
		
		if( x > r.x + offset.x
		     && x < r.x + r.width + offset.x
		     && y > r.y + offset.y
		     && y < r.y + r.height + offset.y )
			{
				return true;
			}
		return false;
	}
	
	public static int DeselectToolbar(int selection, GUIContent[] contents, GUIStyle style, params GUILayoutOption[] options)
	{
		GUILayout.BeginHorizontal();
		
	    // The highlighted style copies onNormal into every state so the selected tab looks the
	    // same when hovered or focused.
	    GUIStyle selected = new GUIStyle( style );
	    selected.onFocused = selected.onNormal;
	    selected.focused = selected.onNormal;
	    selected.onHover = selected.onNormal;
	    selected.hover = selected.onNormal;
	    selected.normal = selected.onNormal;
		
	    for (var i = 0; i < contents.Length; ++i)
	    {
	        // Clicking the already selected tab clears the selection to -1. With tab 2 selected, a
	        // click on it returns -1 and a click on tab 0 returns 0.
	        if (GUILayout.Button(contents[i], (selection == i) ? selected : style))
	        {
	            // If the button is pressed, we switch to a new tab.
	            if (selection == i)
	                selection = -1;
	            else
	                selection = i;
	        }
	    }
		
	GUILayout.EndHorizontal();

	    // Return the current (possibly updated) selection to the caller.
	    return selection;
	}
	
		public static int DeselectToolbar(int selection, string[] texts, GUIStyle style) {
	    return DeselectToolbar(selection, TempContent(texts), style);
	}
	public static int DeselectToolbar(int selection, string[] texts) {
	    return DeselectToolbar(selection, TempContent(texts), GUI.skin.button);
	}
	
	
	/// <summary>
	/// Wraps each string in its own GUIContent, in order, for the GUIContent overload.
	/// </summary>
	private static GUIContent[] TempContent(string[] texts) {
	    GUIContent[] content = new GUIContent[texts.Length];
 
	    for (int i = 0; i < texts.Length; ++i)
	    {
	        content[i] = new GUIContent(texts[i]);
	    }
	    return content;
	}
	
}
