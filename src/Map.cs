/*
 * Shows an overhead map as a GUI overlay that swings in and out by rotating around a pivot.
 * ToggleMap pauses time, pushes a menu interface state and captures a screenshot texture on
 * opening, and undoes the pause and the state on closing. The ShowMap and HideMap coroutines then
 * animate mapRotation between 0, fully shown, and fullyHiddenRotation. OnGUI draws the map, hand,
 * fog, buttons and population whenever mapRotation is below fullyHiddenRotation, so the map stays
 * visible while it swings out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Map : MonoBehaviour {
	
	private bool showingMap = false;
	
	private Texture2D mapTexture;
	public int handPositionX;
	public int handPositionY;
	
	public int fogPositionX;
	public int fogPositionY;
	
	private int height = 512;
	private int width = 512;
	
	public Texture2D handGraphic;
	public Texture2D[] fogGraphics;
	
	public Screenshot screenShotter;
	public AudioClip snapshotClip;
	private bool tookSnapshot;
	
	public Vector2 rotationPivot;
	public float rotationRate;
	public float fullyHiddenRotation = 90;
	private float mapRotation;
	
	public int buttonPositionX;
	public int buttonPositionY;
	
	public int buttonWidth;
	public int buttonHeight;
	
	public int popPositionX;
	public int popPositionY;
	
	public int popWidth;
	public int popHeight;
	
	public GUIStyle popStyle;
	
	public Texture2D saveIcon;
	public Texture2D tookSnapshotIcon;
	
	public GUIText nameOverlay;
	public GUIText populationOverlay;
	
	public MeshRenderer youAreHere;
	public Transform youAreHereHolder;
	
	void Start() {
		// Starting at fullyHiddenRotation keeps OnGUI from drawing the map until it is first
		// opened.
		mapRotation = fullyHiddenRotation;
		showingMap = false;
		
	nameOverlay.text = Profile.currentGraveyard;
	}
	
	public void ToggleMap(){
		if( showingMap )
		{
			// Pop and UnPause here pair with the SetAndPush and Pause made when the map opened.
			InterfaceStates.Pop();
			TimeManager.UnPause();
			
			showingMap = false;
			StartCoroutine(HideMap());
		} else if ( InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN) ) {
			InterfaceStates.SetAndPush(InterfaceState.MENU);
			TimeManager.Pause();

			showingMap = true;
			// The you-are-here marker is turned toward the screenshot camera and enabled only
			// around the capture, so it appears in the map image but not in the normal view.
			youAreHere.enabled = true;
			youAreHereHolder.transform.LookAt(screenShotter.cam.transform,Vector3.up);
			mapTexture = screenShotter.GetTextureFromScreenshot(512);
			youAreHere.enabled = false;
			
			StartCoroutine(ShowMap());
		}
	}
	
	IEnumerator HideMap() {
		while(mapRotation < fullyHiddenRotation && !showingMap) {
			// Each frame adds a step sized so a full swing takes rotationRate seconds, capped at
			// the remaining angle. With 90 degrees, a rate of 0.5 and a 0.02-second frame, the
			// step is 3.6 degrees. The loop stops early if the map is reopened.
			mapRotation = mapRotation + Mathf.Min( 1.0f/rotationRate * Time.deltaTime * fullyHiddenRotation, (fullyHiddenRotation - mapRotation) );
			yield return 1;
		}
	}
	
	IEnumerator ShowMap() {
		populationOverlay.text = "Population: " + JobManager.GraveyardPopulation;
		tookSnapshot = false;
		
		while(mapRotation > 0f && showingMap) {
			mapRotation = mapRotation - Mathf.Min( 1.0f/rotationRate * Time.fixedDeltaTime * fullyHiddenRotation, mapRotation );
			yield return 1;
		}
	}
	
	void OnGUI() {
		// ----- RENDER MAP STUFF -----
		
			GUI.depth = -100;
			GUI.skin = GraveyardGUI.skin;
			if( !showingMap && InterfaceStates.AllowedAction(InterfaceAction.SHOWGAMEGUI) && GUI.Button(new Rect(203, 10, 80, 30), "Map") )
				ToggleMap();
		
			// ROTATE the map coordinates around so we can rotate the map by modifying mapRotation
			if( mapRotation < fullyHiddenRotation ){
				float renderRotation = -mapRotation;
				// Rotating the GUI matrix about the map's top-left corner plus rotationPivot turns
				// everything drawn after it in this OnGUI.
				GUIUtility.RotateAroundPivot(renderRotation, new Vector2(
					(Screen.width-width)/2, 
					(Screen.height-height)/2)+rotationPivot);
			
			
				// RENDERING...
			
				// Draw the screen shot with the map image on it
				Rect mapRect = new Rect((Screen.width-width)/2,(Screen.height-height)/2,width,height);
				GUI.Label(mapRect, mapTexture);
			
				// Draw the hand
				Rect handRect = new Rect(
					mapRect.x-handPositionX,
					mapRect.y-handPositionY,
					handGraphic.width,
					handGraphic.height );
				GUI.Label(handRect, handGraphic);
			
				// Draw the fog
			
				int fogLevel = Mathf.Min( JobManager.GetLevel() , 3 );
				// Fog follows the job level, capped at 3. Levels 0 to 2 index fogGraphics and
				// level 3 draws no fog, while the rect is always sized from the first fog image.
				if( fogLevel < 3 ){
					Rect fogRect = new Rect(
					mapRect.x-fogPositionX,
					mapRect.y-fogPositionY,
					fogGraphics[0].width,
					fogGraphics[0].height );
				
					GUI.Label(fogRect, fogGraphics[fogLevel]);
				}
				
				GUIContent c = new GUIContent();
				c.text = "   " + (!tookSnapshot ? "Save Image to Pictures Folder" : "Saved Image!");
				c.image = !tookSnapshot ? saveIcon : tookSnapshotIcon;
				
			
				
				GUILayout.BeginArea(new Rect(mapRect.x-buttonPositionX,
						mapRect.y-buttonPositionY,
						buttonWidth,buttonHeight));
				GUILayout.BeginHorizontal();
					// After a save the button is drawn as a plain label, so the snapshot is taken
					// once per opening; ShowMap clears tookSnapshot each time the map opens.
					if( tookSnapshot ){
						GUILayout.Label(c, "button", GUILayout.Width(340));
					} else if(GUILayout.Button(c, GUILayout.Width(340))){
						tookSnapshot = true;
						AudioSource.PlayClipAtPoint(snapshotClip,Player.transform.position);
						screenShotter.SaveSnapshot();
					}
				
					if(GUILayout.Button("Close Map")){
						ToggleMap();
					}
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			
				Rect populationRect = new Rect(mapRect.x-popPositionX,
											   mapRect.y-popPositionY,
											   popWidth,popHeight);
				GUI.Label(populationRect, "Population: " + JobManager.GraveyardPopulation, popStyle );
			}
	}
}
