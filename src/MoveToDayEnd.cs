/*
 * Makes an object the end-of-day trigger. Go sends the player's pathfinder to squareToGoto, and
 * arrival opens a sleep dialog drawn in OnGUI. Hover calls from child colliders swap the material
 * and swing the door open in Update. Each OpenDialog pauses time and pushes the MENU state, and
 * only CloseDialog undoes them.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/ColliderClickToGridPosition")]
public class MoveToDayEnd : MonoBehaviour, IMouseMover
{
	public Material normalMaterial;
	public Material swapMaterial;
	
	public Vector2 squareToGoto;
	
	public MoveControllerPathfinder pathfinderPlayer;
	
	public string text;
	public bool showDialog;
	public Transform door;
	/// <summary>
	/// A count rather than a flag, so the door stays open while any of several colliders sharing
	/// this parent is hovered.
	/// </summary>
	int highlightCount = 0;
	
	void Start()
	{
	}
	
	void Update()
	{
		Vector3 euler = door.localEulerAngles;
		if (highlightCount > 0)
		{
			// The door opens at 180 degrees per second: at 60 fps that is 3 degrees a frame,
			// reaching 90 in half a second.
			if (euler.y < 90)
			{
				euler.y += Time.deltaTime * 180f;
			}
		}
		else
		{
			// Once the angle is at or below 5 degrees it snaps to exactly 0 instead of stepping
			// further.
			if (euler.y > 5)
			{
				euler.y = Mathf.Max(euler.y -= Time.deltaTime * 180f, 0);
			}
			else
			{
				euler.y = 0;
			}
		}
		
		door.localEulerAngles = euler;
	}
	
	public void Highlight(bool highlight)
	{
		if (highlight) highlightCount++;
		else highlightCount--;
		if (highlightCount > 0)
		{
			renderer.material = swapMaterial;
		}
		else
		{
			renderer.material = normalMaterial;
		}
	}
	
	public void Go()
	{
		StartCoroutine(GoCoroutine());
	}
	
	IEnumerator GoCoroutine()
	{
		// Pathfinding starts only after the current frame ends, and passing this gives the
		// pathfinder the IMouseMover to report back to.
		yield return new WaitForEndOfFrame();
		Square square = Grid.GetSquare((IntVector2)squareToGoto);
		MoveControllerPathfinder.instance.MoveToSquare(square, this);
	}
	
	public void Arrived()
	{
		if (Tutorials.Action(Tutorials.instance.endTheDayIndex))
		{
			OpenDialog();
		}
	}

	public void Failed()
	{
	}
	
	public virtual void OpenDialog()
	{
		// The showDialog check stops a second open from pausing time and pushing the state again.
		if (InterfaceStates.AllowedAction(InterfaceAction.TOOLS) && !showDialog)
		{
			TimeManager.Pause();
			showDialog = true;
			InterfaceStates.SetAndPush(InterfaceState.MENU);
		}
	}
	
	public virtual void CloseDialog()
	{
		if (showDialog)
		{
			TimeManager.UnPause();
			showDialog = false;
			InterfaceStates.Pop();
		}
	}
	
	void OnGUI()
	{
		if (!showDialog) return;
		
		if (TimeManager.instance.dayEnding)
		{
			CloseDialog();
			return;
		}
		
		GUI.skin = GraveyardGUI.skin;
		// A 400 by 150 box centred on screen: on a 1280 by 720 screen its corner is at (440, 285).
		Rect rect = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 75, 400, 150);
		GUILayout.BeginArea(rect, GUI.skin.box);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(text, GUILayout.ExpandWidth(true));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GraveyardGUI.HorizontalRule();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (Tutorials.CanCancelSleep())
		{
			if (GUILayout.Button("Cancel"))
			{
				CloseDialog();
			}
		}
		else
		{
			GUILayout.Label("Cancel", "Button");
			Tutorials.GrayOutLastRect();
		}
		if (GUILayout.Button("Go to Sleep"))
		{
			// Closing before DayEnd unpauses time and pops the MENU state first.
			Tutorials.Action(Tutorials.instance.clickSleepIndex);
			CloseDialog();
			TimeManager.DayEnd();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
