/*
 * Runs the in-game pause menu: a Menu button opens a centred window with a system view, an options
 * view and a quit confirmation, and the menu reports its screen area for cursor occlusion. Update
 * watches for Escape and a fixed key sequence, and OnGUI draws whichever view the showMenu,
 * confirmingQuit and tab fields select. Opening pushes the MENU interface state and pauses time,
 * and closing pops that state and unpauses. DoOptions is static and keeps its selections in static
 * fields. A resolution change enters a confirm mode that reverts after 15 seconds unless it is
 * accepted.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/SystemMenu")]
public class SystemMenu : MonoBehaviour, ICursorOccluding {
	/// <summary>
	/// Static, so the resolution list keeps its scroll offset between frames and between openings
	/// of the options view.
	/// </summary>
	public static Vector2 scrollPosition;
	private Tab tab;
	public static IntVector2 windowSize = new IntVector2( 600, 500 );
	/// <summary>
	/// Both rects are rebuilt on every OnGUI pass and then read by OccludesPosition.
	/// </summary>
	private Rect window;
	private Rect menuButtonRect;
	public Vector2 confirmQuitSize;
	
	// Shared variables //
	// --------------- //
	
	// Resolution buttons
	public static int selectedRes;
	
	// Quality buttons
	public static int selectedQuality;
	
	// Full screen checkbox
	public static bool fullscreen;
	
	/// <summary>
	/// Holds the fullscreen value last applied to Screen, so Update pushes a toggle to the screen
	/// only once.
	/// </summary>
	public static bool prevFullscreen;
	
	// Resolution switch stuff
	public static bool switchingRes;
	/// <summary>
	/// Holds the Time.time at which a new resolution was applied; the revert countdown measures
	/// from this value.
	/// </summary>
	public static float startedSwitchingRes;
	/// <summary>
	/// Index into ValidResolutions of the entry that was active before the change, used when
	/// reverting.
	/// </summary>
	private static int oldResolution;
	
	/// <summary>
	/// Both lists are filled together and are parallel by index, so an index from the selection
	/// grid also picks the matching Resolution.
	/// </summary>
	private static List< string > validResolutionStrings;
	private static List< Resolution > validResolutions;
	
	
	/// <summary>
	/// Both lists are built lazily, on the first read of either property.
	/// </summary>
	public static List< string > ValidResolutionStrings
	{
		get
		{
			if( validResolutionStrings == null ) GetValidResolutions();
			return validResolutionStrings;
		}
	}
	
	public static List< Resolution > ValidResolutions
	{
		get
		{
			if( validResolutions == null ) GetValidResolutions();
			return validResolutions;
		}
	}
	
	/// <summary>
	/// Keeps only modes wider than 1000 and taller than 700. For example, 1280x720 at 60 Hz becomes
	/// "1280x720, 60Hz", while 800x600 is dropped. A refresh rate of 0 or less leaves off the Hz
	/// suffix.
	/// </summary>
	private static void GetValidResolutions()
	{
		Resolution[] resolutions = Screen.resolutions;
		validResolutionStrings = new List< string >();
		validResolutions = new List< Resolution >();
		
		foreach( Resolution resolution in resolutions )
		{
			if( resolution.width > 1000 && resolution.height > 700 )
			{
				validResolutionStrings.Add( resolution.width + "x" + resolution.height + ( resolution.refreshRate <= 0 ? "" : ", " + resolution.refreshRate + "Hz" ) );
				validResolutions.Add( resolution );
			}
		}
	}
	
	// Use this for initialization
	protected void Start() {
		// Registration lets InterfaceStates ask OccludesPosition whether the cursor is over this
		// menu.
		InterfaceStates.RegisterCursorOcclusion( this );
		
		// Both fields start from the real screen state, so Update makes no toggle on the first
		// frame.
		bool fs = Screen.fullScreen;
		prevFullscreen = fs;
		fullscreen = fs;
		
		Difficulty.ApplyLoadScreenDifficulty();
	}

	/// <summary>
	/// Counts how many keys of the sequence have been matched so far.
	/// </summary>
	public int cheatCodeIndex = 0;
	public KeyCode[] cheatCode = new KeyCode[]
	{
		KeyCode.Equals,
		KeyCode.Equals,
		KeyCode.Minus,
		KeyCode.Alpha0
	};

	// Update is called once per frame
	protected void Update() {
		// Releasing the expected key moves the count forward. Completing all four keys enables
		// cheats and starts matching over.
		if( Input.GetKeyUp( cheatCode[ cheatCodeIndex ] ) )
		{
			cheatCodeIndex++;
			if( cheatCodeIndex == cheatCode.Length )
			{
				Player.cheatsEnabled = true;
				cheatCodeIndex = 0;
			}
		}
		else if( Input.anyKeyDown && !Input.GetKeyDown( cheatCode[ cheatCodeIndex ] ) )
		{
			// Pressing any key other than the expected one resets progress. The expected key's own
			// press frame is excluded, so its later release can still count.
			cheatCodeIndex = 0;
		}
		
		if( fullscreen != prevFullscreen )
		{
			Screen.fullScreen = fullscreen;
			prevFullscreen = fullscreen;
		}
		
		// Escape is ignored while the day is ending or while the interface state does not allow
		// the system menu.
		if(
			Input.GetKeyDown( KeyCode.Escape )
			&& InterfaceStates.AllowedAction( InterfaceAction.SYSMENU )
			&& !TimeManager.instance.dayEnding
		)
		{
			// While a resolution change awaits confirmation, Escape goes to OpenMenu, which does
			// nothing because showMenu is already true.
			if( showMenu && !switchingRes )
				CloseMenu();
			else
				OpenMenu();
		}
	}
	
	private bool showMenu = false;
	private bool confirmingQuit;
	
	private void OpenMenu()
	{
		// The guard keeps the MENU state from being pushed twice.
		if(
			! showMenu
			&& InterfaceStates.AllowedAction( InterfaceAction.MENUOPEN )
		)
		{
			InterfaceStates.SetAndPush( InterfaceState.MENU );
			TimeManager.Pause();
			showMenu = true;
			confirmingQuit = false;
			// The menu always reopens on the system view, with no quit prompt showing.
			tab = Tab.System;
		}
	}
	
	private void CloseMenu()
	{
		if(
			showMenu
			&& InterfaceStates.AllowedAction( InterfaceAction.MENUCLOSE )
		)
		{
			InterfaceStates.Pop();
			TimeManager.UnPause();
			showMenu = false;
		}
	}
	
	protected void OnGUI() {
		GUI.skin = GraveyardGUI.skin;
		// A lower depth draws on top, so -60 puts the menu above GUI drawn at higher depths. The
		// rects are recomputed each pass, so centring follows resolution changes.
		GUI.depth = -60;
		menuButtonRect = new Rect( 113, 10, 80, 30 );
		window = GUIUtilityx.CentredRect( windowSize );
		
		if( !showMenu )
		{
			if( InterfaceStates.AllowedAction( InterfaceAction.SHOWGAMEGUI ) && GUI.Button( menuButtonRect, "Menu" ) )
				OpenMenu();
		}
		else if( confirmingQuit )
			DoConfirmQuit();
		else
		{
			GUILayout.BeginArea( window );
			// DoOptions returns true only when Back is pressed, and that returns the view to the
			// system view.
			if( tab == Tab.System )
				DoSystemTab();
			else if( DoOptions() )
				tab = Tab.System;
			GUILayout.EndArea();
		}
	}
	
	public void DoSystemTab()
	{
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical( GUI.skin.box );
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label( "Game Menu", "Header" );
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Return to Game"))
		{
			CloseMenu();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Options"))
		{
			// Reads the current quality first, so the quality grid shows the level that is
			// actually active.
			ReadQuality();
			tab = Tab.Options;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Quit to Main Menu"))
		{
			// Only sets the flag; the next OnGUI pass draws DoConfirmQuit instead of the window.
			confirmingQuit = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
	}
	
	private void DoConfirmQuit()
	{
		// Uses its own centred area, sized by confirmQuitSize, outside the main window area.
		GUILayout.BeginArea( GUIUtilityx.CentredRect( confirmQuitSize ), GUI.skin.box );
		
		GUILayout.Label("Are you sure you want to quit? You will lose today's progress.");
		
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Cancel"))
		{
			confirmingQuit = false;
		}
		
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Quit"))
		{
			showMenu = false;
			confirmingQuit = false;
			Screen.showCursor = true;
			Application.LoadLevel(0);
		}
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}
	
	public static void ReadQuality()
	{
		// Maps the three known levels to grid indices 0 to 2. Any other level gives -1, which
		// matches no button.
		switch (QualitySettings.currentLevel) {
			case QualityLevel.Fastest:
				selectedQuality = 0;
				break;
			case QualityLevel.Simple:
				selectedQuality = 1;
				break;
			case QualityLevel.Beautiful:
				selectedQuality = 2;
				break;
			default:
				selectedQuality = -1;
				break;
		}
	}
	
	public static bool DoOptions()
	{
		// Resolution
		if( switchingRes )
		{
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical( GUI.skin.box );
			
			GUILayout.Label("Use selected resolution?");
			// For example, if 3.7 s have passed, remaining is 11.3, and the label shows
			// (11.8).ToString("f0"), which is "12 seconds".
			float remaining = 15.0f - ( Time.time - startedSwitchingRes );
			GUILayout.Label("Setting will revert in " + ( remaining + 0.5 ).ToString("f0") + " second" + ( remaining > 1f ? "s" : "" ) );
			
			GUILayout.BeginHorizontal();
			// Pressing No, or letting the timer run out, restores the earlier entry with the
			// current fullscreen flag. selectedRes is also reset, so the grid matches the restored
			// mode.
			if( GUILayout.Button("No") || remaining < 0f )
			{
				Screen.SetResolution(
					ValidResolutions[ oldResolution ].width,
					ValidResolutions[ oldResolution ].height,
					fullscreen,
					ValidResolutions[ oldResolution ].refreshRate
				);
				
				selectedRes = oldResolution;
				switchingRes = false;
			}
			if( GUILayout.Button("Yes") )
			{
				switchingRes = false;
			}
			
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			// Returns false while confirming, so Back cannot leave during the prompt.
			return false;
		}
		// --------------------- End of Resolution Switching //
		
		bool back = false;
		
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical( GUI.skin.box );
		
		// Volume
		GUILayout.Label( "Volume", "Header" );
		// The slider keeps the master volume between 0 and 1.
		AudioListener.volume = GUILayout.HorizontalSlider(AudioListener.volume, 0.0f, 1.0f);
		
		// Mute
		GUILayout.Space(35.0f);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		AudioListener.pause = GUILayout.Toggle( AudioListener.pause, "Mute", "ChunkySelector" );
		
		GUILayout.Space(20.0f);
		
		// Music mute
		AudioSettings.musicEnabled = GUILayout.Toggle( AudioSettings.musicEnabled, "Music", "ChunkySelector" );
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		// Header
		GUILayout.Space(35.0f);
		GUILayout.Label( "Graphics", "Header" );
		
		// Resolution
		// -----------------//
		int oldSelectedRes = selectedRes;
		
		// Fullscreen
		fullscreen = GUILayout.Toggle( fullscreen, "Fullscreen", "ChunkySelector" );
		
		GUILayout.BeginHorizontal();
		
		GUILayout.BeginVertical();
		GUILayout.Label("Resolution");
			// Resolutions
			GUILayout.BeginVertical();
			
			scrollPosition = GUILayout.BeginScrollView( scrollPosition );
			
			// Uses a single column, and the chosen index picks an entry in both parallel lists.
			selectedRes = GUILayout.SelectionGrid(
				selectedRes,
				ValidResolutionStrings.ToArray(),
				1,
				"WideChunkySelector"
			);
			
			// If the resolution was changed
			if( oldSelectedRes != selectedRes )
			{
				// Remembers the previous index, applies the new mode at once and starts the
				// countdown, so the next pass shows the confirm prompt.
				oldResolution = oldSelectedRes;
				Screen.SetResolution(
					ValidResolutions[ selectedRes ].width,
					ValidResolutions[ selectedRes ].height,
					fullscreen,
					ValidResolutions[ selectedRes ].refreshRate
				);
				switchingRes = true;
				startedSwitchingRes = Time.time;
			}
			
			// Done positioning resolution buttons
			GUILayout.EndVertical();
		
			GUILayout.EndScrollView();
		GUILayout.EndVertical();
		
		// ------------------- End of resolution //
		
		GUILayout.BeginVertical();
		// Quality
		GUILayout.Label("Quality");
		
		// Store the previously set value for quality
		int oldSelectedQuality = selectedQuality;
		
		selectedQuality = GUILayout.SelectionGrid(
			selectedQuality,
			new string[] { "Good", "Better", "Best" },
			1,
			"ChunkySelector"
		);
				
		// If the value was changed, set the quality to this value
		if( selectedQuality != oldSelectedQuality )
		{
			// Index 0 maps to Fastest, 1 to Simple, and any other value to Beautiful. The index is
			// also saved under "QualityLevel".
			QualitySettings.currentLevel = selectedQuality == 0 ? QualityLevel.Fastest : selectedQuality == 1 ? QualityLevel.Simple : QualityLevel.Beautiful;
			PlayerPrefs.SetInt( "QualityLevel", selectedQuality );
		}
		
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		// ------------------- End of quality //
		
		// Warning about resolution switch
		GUILayout.Label("If your monitor does not support a selected resolution, it will switch back after 15 seconds.");
		
		// Done
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Back"))
		{
			// The flag is returned only after every layout group is closed, so the layout stays
			// balanced.
			back = true;
		}
		
		GUILayout.FlexibleSpace();		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		
		return back;
	}
	
	public bool OccludesPosition( Vector2 position )
	{
		// While the menu is closed, only the Menu button blocks the cursor; while it is open, the
		// whole window rect does.
		return showMenu ? window.Contains( position ) : menuButtonRect.Contains( position );
	}
}
