/*
 * Runs the editor's tool window: OnGUI draws a draggable IMGUI window that switches Grid's edit
 * mode on and off and shows a tile list and an item list. ClickSquare reads the indices selected
 * in those lists when Grid forwards clicks during edit mode. The code keeps only one list selected
 * at a time, and Rect Mode lets two clicks paint a block of tiles.
 */
using UnityEngine;

[AddComponentMenu("Grid/Grid Editor")]
public class GridEditor : MonoBehaviour {
	
	private static Rect toolbarRect = new Rect();
	private static Vector2 scrollpos = new Vector2();
	
	public static GUIContent[] squareGUIContents;
	public static GUIContent[] squareItemGUIContents;
	public static GUIContent noSquareItemGUIContent;
	
	/// <summary>
	/// -1 means nothing is selected in that list.
	/// </summary>
	public static int squareIndex = -1;
	public static int squareItemIndex = -1;
	public static bool squareDebug = false;
	
	/// <summary>
	/// Holds the first corner between the two Rect Mode clicks and is reset after the block is
	/// painted.
	/// </summary>
	static Square firstClick = null;
	static bool rectMode = false;
	
	public static void ClickSquare(IntVector2 location)
	{	
		if(squareIndex == -1 && squareItemIndex == -1) return;
		// A selected tile takes precedence over an item. An item index equal to
		// squareItemTypes.Length is the extra entry added in Start, and it removes the item
		// instead of placing one.
		if(squareIndex > -1)
		{
			if(rectMode)
			{
				if(firstClick != null)
				{
					Rect fullRect = Mathfx.BoundPoints(
						new Vector2[] { firstClick.location, location });
					
					// Grown by one so both clicked squares are included; corners at x 2 and x 4
					// then cover three columns.
					fullRect.width 	+= 1;
					fullRect.height += 1;
					
					Square[,] square = GridSelection.GetSquaresFromSelection(fullRect);
					
					foreach(Square clickSquare in square)
					{
						Grid.ReplaceSquare(clickSquare.location, Grid.squareTypes[squareIndex]);
					}
					
					firstClick = null;
				}
				else
				{
					// First setup
					firstClick = Grid.GetSquare(location);
				}	
			}
			else
			{
				Grid.ReplaceSquare(location, Grid.squareTypes[squareIndex]);
			}
		}
		else if(squareItemIndex < Grid.squareItemTypes.Length)
		{
			Grid.PlaceItem(location, Grid.squareItemTypes[squareItemIndex]);
		}
		else
		{
			Grid.DestroyItem(location);
		}
	}
	
	public static void ClickItem(IntVector2 location)
	{
		ClickSquare(location);
	}
	
	void Start()
	{
		squareGUIContents = new GUIContent[Grid.squareTypes.Length];
		for(int i = 0; i < Grid.squareTypes.Length; i++)
		{
			squareGUIContents[i] = new GUIContent(
				Grid.squareTypes[i].ShortName,
				Grid.squareTypes[i].Icon,
				Grid.squareTypes[i].Description);
		}
		
		// One extra slot holds noSquareItemGUIContent, at the index ClickSquare treats as
		// deletion.
		squareItemGUIContents = new GUIContent[Grid.squareItemTypes.Length + 1];
		for(int i = 0; i < Grid.squareItemTypes.Length; i++)
		{
			squareItemGUIContents[i] = new GUIContent(
				Grid.squareItemTypes[i].ShortName,
				Grid.squareItemTypes[i].Icon,
				Grid.squareItemTypes[i].Description);
		}
		
		// Technically not "dynamic" but it has to be done somewhere and this way minimizes code 
		squareItemGUIContents[Grid.squareItemTypes.Length] = noSquareItemGUIContent;
	}
	
	void OnGUI () {
		// Make the height changeable after everything has been laid out
		toolbarRect.height = Grid.inEditMode ? 400 : 50;
		toolbarRect = GUILayout.Window(3, toolbarRect , Toolbar, "Tools");
	}
	
	void Toolbar(int id)
	{
		// Only a 20-pixel strip along the top drags the window.
		Rect dragArea = new Rect(0, 0, 100000, 20);
		GUI.DragWindow(dragArea);
		
		if(!Grid.inEditMode)
		{
			if(GUILayout.Button("Start Editing"))
			{
				Grid.inEditMode = true;
				// Entering edit mode pushes PAUSED and leaving pops it, so the two buttons keep
				// the interface state stack balanced.
				InterfaceStates.SetAndPush(InterfaceState.PAUSED);
			}
			squareDebug = false;
		}
		else
		{
			squareDebug = true;
			
			if(GUILayout.Button("Stop Editing"))
			{
				Grid.inEditMode = false;
				InterfaceStates.Pop();
			}
			
			rectMode = GUILayout.Toggle(rectMode, "Rect Mode");
			
			scrollpos = GUILayout.BeginScrollView(scrollpos);
			
			GUILayout.Space(5);
			GUILayout.Label("Tiles");
			// Each list is cleared before drawing while the other holds a selection, so clicking
			// one list clears the other within a frame and the latest pick wins.
			if(squareItemIndex != -1) squareIndex = -1;
			squareIndex = GUILayout.SelectionGrid(squareIndex, squareGUIContents, 1);
			
			GUILayout.Space(5);
			GUILayout.Label("Tile Items");
			if(squareIndex != -1) squareItemIndex = -1;
			squareItemIndex = GUILayout.SelectionGrid(squareItemIndex, squareItemGUIContents, 1);
			
			GUILayout.EndScrollView();
		}
	}
}
