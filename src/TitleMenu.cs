/*
 * Runs the title screen as an immediate-mode GUI state machine. The mode field picks which window
 * OnGUI draws each frame, and handlers change it through SwitchToMode, which sends the player to
 * name entry when no profile or graveyard exists. The usual path runs from profile choice to
 * graveyard choice or name entry, then difficulty, then StartGame, which shows the wait screen and
 * loads a scene. Fields such as textEntered, thingToDelete and the selection indices live across
 * frames and are shared between screens. An error flag takes over the screen until it is
 * dismissed.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

[AddComponentMenu("Scripts/TitleMenu")]
public class TitleMenu : MonoBehaviour {
	public int maxNameLength = 100;
	public GUISkin graveyardGUI;
	public MenuMode mode = MenuMode.ChooseProfile;
	public GUIStyle startButtonStyle;
	public Rect startButtonPlace;
	public Texture pleaseWaitGraphic;
	public TextAsset credits;
	
    public GUIStyle creditStyle;
    // Use this for initialization
    void Awake() {
        // Loads the list once, sorted by days, so the leaderboard screen has rows before either
        // sort button is pressed.
        list = Leaderboards2.GetListSortedBy("days", maxEntriesOnLeaderboard);
        // Both flags start equal, so Update changes nothing until the options screen flips
        // SystemMenu.fullscreen.
        SystemMenu.prevFullscreen = SystemMenu.fullscreen = Screen.fullScreen;
        
        // LastIndexOf gives -1 when the current resolution is not in the valid list, and Mathf.Max
        // turns that into the first entry.
        int index = Array.LastIndexOf(SystemMenu.ValidResolutions.ToArray(), Screen.currentResolution);
        SystemMenu.selectedRes = Mathf.Max(index, 0);
        
        SystemMenu.ReadQuality();
        // Going through SwitchToMode means a first run with no profiles opens straight onto
        // profile name entry.
        SwitchToMode(mode);
    }
    
    /// <summary>
    /// Pushes a fullscreen change to the screen once, on the first frame the flag differs from the
    /// last applied value, and then records it.
    /// </summary>
    protected void Update() {
    	if (SystemMenu.fullscreen != SystemMenu.prevFullscreen) {
            Screen.fullScreen = SystemMenu.fullscreen;
            SystemMenu.prevFullscreen = SystemMenu.fullscreen;
        }
    }
    
    /// <summary>
    /// Keeps the typed name across frames and screens. A graveyard name stays here from
    /// EnterGraveyardName until SelectDifficulty creates it. It is cleared after a profile is
    /// created, after a graveyard game starts, or on Cancel.
    /// </summary>
    private string textEntered = "";
	/// <summary>
	/// Set by a delete button and read by ConfirmDelete, which shows it and deletes by that name.
	/// </summary>
	private string thingToDelete = "";
    /// <summary>
    /// Index into Profile.ListProfiles(). It is reset to 0 after a profile is deleted, so it stays
    /// in range as the list shrinks.
    /// </summary>
    private int selectedProfile = 0;
    /// <summary>
    /// Index into Profile.ListGraveyards(). Back and ConfirmDelete reset it so ChooseGraveyardGUI
    /// can index the list safely.
    /// </summary>
    private int selectedGraveyard = 0;
    private int difficulty = 0;
    public int maxEntriesOnLeaderboard = 10;
    List<LeaderboardEntry> list;
    
	private void OnGUI() {
        GUI.skin = graveyardGUI;
        // Cancel buttons are offered only when a profile exists, since otherwise there is no
        // screen to go back to.
        bool cancel = true;
		if (Profile.NoneExist())
			cancel = false;
		else cancel = true;

        // Drawn before the error check, so Quit stays reachable while an error dialog is showing.
        if (mode != MenuMode.Closed && mode !=MenuMode.PleaseWait)
            FloatingQuitButton();


		// The dialog replaces the current screen but leaves mode alone, so the same screen returns
		// once OK clears the flag.
		if (showingError) {
			DoErrorDialog();
			return;
		}

        switch (mode) {
            case (MenuMode.Closed):
                break;

            case MenuMode.ChooseProfile:
                ChooseProfileGUI();
                break;

            case MenuMode.ChooseGraveyard:
                ChooseGraveyardGUI();
                break;

            case MenuMode.EnterProfileName:
                EnterName(true, cancel);
                break;

            case MenuMode.EnterGraveyardName:
                EnterName(false, cancel);
                break;

            case MenuMode.SelectDifficulty:
                SelectDifficulty(cancel);
                break;

            case MenuMode.ConfirmDeleteProfile:
                ConfirmDelete(true);
                break;

            case MenuMode.ConfirmDeleteGraveyard:
                ConfirmDelete(false);
                break;

			case MenuMode.PleaseWait:
				PleaseWaitScreen();
				break;
				
			case MenuMode.Leaderboards:
				Leaderboards();
				break;
				
			case MenuMode.Credits:
				Credits();
				break;
				
			case MenuMode.Options:
				Options();
				break;

            default:
                Debug.LogError("No Menu Mode: " + mode);
                break;
        }
    }

    private void ChooseProfileGUI() {
		IntVector2 window = new IntVector2(330, 450);
        Rect r = GUIUtilityx.CentredRect(window);

        GUILayout.BeginArea(r, graveyardGUI.box);
        GUILayout.Label("Choose a Profile", "Header");
        GUILayout.BeginVertical();
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        GUILayout.BeginHorizontal();
        // The grid lists names in ListProfiles order, so selectedProfile indexes the same list
        // that the OK button loads from.
        string[] profileNames = Profile.ListProfiles().ToArray();
        selectedProfile = GUILayout.SelectionGrid(selectedProfile, profileNames, 1,
                                                       "lineSelector", GUILayout.Width(230));
        GUILayout.BeginVertical();
        // One delete button per profile, stacked in a column beside the selection grid so each
        // button lines up with its row.
        foreach (string prof in Profile.ListProfiles()) {
            if (GUILayout.Button("", "DeleteButton")) {
                thingToDelete = prof;
                SwitchToMode(MenuMode.ConfirmDeleteProfile);
            }
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        
        GUILayout.EndScrollView();
        
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("New")) {
            SwitchToMode(MenuMode.EnterProfileName);
        }

        if (GUILayout.Button("OK")) {
            // Moves on only if Load returns true. SwitchToMode then sends the player to graveyard
            // name entry if the profile has no graveyard yet.
            if (Profile.Load(Profile.ListProfiles()[selectedProfile]))
                SwitchToMode(MenuMode.ChooseGraveyard);
        }
        GUILayout.EndHorizontal();
        if (GUILayout.Button("View Leaderboards")) {
        	SwitchToMode(MenuMode.Leaderboards);
        }
        if (GUILayout.Button("View Credits")) {
        	SwitchToMode(MenuMode.Credits);
        }
		if (GUILayout.Button("Options")) {
        	SwitchToMode(MenuMode.Options);
        }
        
        GUILayout.EndVertical();
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
    private void ChooseGraveyardGUI() {
        IntVector2 window = new IntVector2(600, 500);
        Rect r = GUIUtilityx.CentredRect(window);

        // Read before anything is drawn, so selectedGraveyard must already be a valid index here.
        GraveyardInfo selected = Profile.ListGraveyards()[selectedGraveyard];

        GUILayout.BeginArea(r, graveyardGUI.box);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.Label("Choose a Graveyard", "Header");
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.BeginHorizontal();

        string[] graveyardNames = new string[Profile.ListGraveyards().Count];
        for (int i = 0; i < Profile.ListGraveyards().Count; i++) {
           graveyardNames[i] = Profile.ListGraveyards()[i].name;
        }

        selectedGraveyard = GUILayout.SelectionGrid(selectedGraveyard, graveyardNames, 1,
                                                       "lineSelector", GUILayout.Width(230));
        GUILayout.BeginVertical();
        foreach (GraveyardInfo g in Profile.ListGraveyards()) {
            if (GUILayout.Button("", "DeleteButton")) {
                thingToDelete = g.name;
                SwitchToMode(MenuMode.ConfirmDeleteGraveyard);
            }
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.BeginVertical("DataWell");
        GUILayout.Label(selected.name, "Header");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(selected.screenshot, GUILayout.Width(180), GUILayout.Height(180));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Day:", GUILayout.MinWidth(150));
        GUILayout.Label("" + selected.day);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Cash:", GUILayout.MinWidth(150));
        GUILayout.Label("$" + GraveyardGUI.Cash(selected.money));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Rep:", GUILayout.MinWidth(150));
        // Reputation is a fraction shown as a whole percent and truncated: 0.756 becomes 75%.
        GUILayout.Label("" + (int)(selected.reputation * 100) + "%");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Difficulty:", GUILayout.MinWidth(150));
        // The stored difficulty is used directly as an index into the list of difficulty names.
        GUILayout.Label(Difficulty.GetDifficultyNames()[selected.diff]);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Back")) {
            // Reset so the next profile's graveyard list starts at its first entry and is not
            // indexed past its end.
            selectedGraveyard = 0;
            SwitchToMode(MenuMode.ChooseProfile);
        }
        if (GUILayout.Button("New")) {
            SwitchToMode(MenuMode.EnterGraveyardName);
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Ok")) {
            // An existing graveyard loads the main scene, not the opening cutscene.
            StartGame(selected.name, false);
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
    
    /// <summary>
    /// Shared by every screen that scrolls. SwitchToMode resets it to zero on each normal change.
    /// </summary>
    Vector2 scrollPosition = new Vector2(0,0);
    private void Leaderboards() {
    	
    	IntVector2 window = new IntVector2(800, 650);
    	Rect r = GUIUtilityx.CentredRect(window);
    	
    	GUILayout.BeginArea(r, graveyardGUI.box);
    	
    	GUILayout.BeginHorizontal();
    	GUILayout.FlexibleSpace();
    	GUILayout.Label("Local Leaderboards", "header");
    	GUILayout.FlexibleSpace();
    	GUILayout.EndHorizontal();
    	
    	GraveyardGUI.HorizontalRule();
    	
    	GUILayout.Space(30);
    	
    	GUILayout.BeginHorizontal();
    	GUILayout.Space(10);
    	GUILayout.BeginVertical(GUILayout.Width(30));
    	// Ranks start at 1. Each column is a separate vertical group looping over the same list,
    	// so rows line up only while every label in a row has the same height.
    	for (int i = 1; i <= list.Count; i++) {
    		GUILayout.Label("" + i, "leaderboardStyle");
    	}
    	GUILayout.FlexibleSpace();
    	GUILayout.EndVertical();
    	GUILayout.BeginVertical(GUILayout.Width(30));
    	foreach (LeaderboardEntry entry in list) {
    		GUILayout.Label(Difficulty.MedalGraphic(entry.difficulty), GUILayout.MaxHeight(30));
    	}
    	GUILayout.EndVertical();
    	GUILayout.BeginVertical(GUILayout.Width(280));
    	foreach (LeaderboardEntry entry in list) {
    		GUILayout.Label(entry.playerName + ", " + entry.graveyardName, "leaderboardStyle");
    	}
    	GUILayout.FlexibleSpace();
    	GUILayout.EndVertical();
    	
    	GUILayout.BeginVertical(GUILayout.Width(170));
    	foreach (LeaderboardEntry entry in list) {
    		GUILayout.Label("Won in " + entry.days + " days", "leaderboardStyle");
    	}
    	GUILayout.FlexibleSpace();
    	GUILayout.EndVertical();
    	
    	GUILayout.BeginVertical(GUILayout.Width(170));
    	foreach (LeaderboardEntry entry in list) {
    		GUILayout.BeginHorizontal();
    		GUILayout.FlexibleSpace();
    		GUILayout.Label("$" + entry.cash, "leaderboardStyle");
    		GUILayout.EndHorizontal();
    	}
    	GUILayout.FlexibleSpace();
    	GUILayout.EndVertical();
    	GUILayout.Space(10);
    	GUILayout.EndHorizontal();
    	GUILayout.BeginHorizontal();
    	// Each sort button queries Leaderboards2 again instead of reordering the current list.
    	if (GUILayout.Button("Sort By Days")) {
    		list = Leaderboards2.GetListSortedBy("days", maxEntriesOnLeaderboard);
    	}
    	if (GUILayout.Button("Sort By Cash")) {
    		list = Leaderboards2.GetListSortedBy("cash", maxEntriesOnLeaderboard);
    	}
    	GUILayout.EndHorizontal();
    	
    	GUILayout.BeginHorizontal();
    	GUILayout.FlexibleSpace();
        if (GUILayout.Button("Back")) {
            SwitchToMode(MenuMode.ChooseProfile);
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
    
    private void Credits() {
    	
    	IntVector2 window = new IntVector2(400, 600);
    	Rect r = GUIUtilityx.CentredRect(window);
    	
    	GUILayout.BeginArea(r, graveyardGUI.box);
    	
    	GUILayout.BeginHorizontal();
    	GUILayout.FlexibleSpace();
    	GUILayout.Label("Mr. Jones' Graveyard Shift", "header");
    	GUILayout.FlexibleSpace();
    	GUILayout.EndHorizontal();
    	
    	GraveyardGUI.HorizontalRule();
    	
    	GUILayout.Space(30);
    	GUILayout.BeginHorizontal();
    	GUILayout.Space(30);
    	GUILayout.BeginVertical();
    	
    	GUILayout.Label(credits.text, creditStyle);
    	
    	GUILayout.EndVertical();
    	GUILayout.Space(30);
    	GUILayout.EndHorizontal();

    	GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Back")) {
            SwitchToMode(MenuMode.ChooseProfile);
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
    
    private void Options() {
    	// SystemMenu supplies both the window size and the options controls. A true result from
    	// DoOptions goes back to profile choice.
    	IntVector2 window = SystemMenu.windowSize;
    	Rect r = GUIUtilityx.CentredRect(window);
    
    	GUILayout.BeginArea(r, GUIStyle.none);
    	
    	if (SystemMenu.DoOptions()) {
    		SwitchToMode(MenuMode.ChooseProfile);
    	}
    	
    	GUILayout.EndArea();
    }
    
    private void EnterName(bool profile, bool allowCancel) {
        bool enter = false;
        
		IntVector2 window = new IntVector2(400, 200);
        Rect r = GUIUtilityx.CentredRect(window);

        GUILayout.BeginArea(r, graveyardGUI.box);

        if (profile)
            GUILayout.Label("Enter a Name for your profile", "Header");
        else
            GUILayout.Label("Enter a Name for your graveyard", "Header");

        GUI.SetNextControlName("textEntry");
        textEntered = GUILayout.TextArea(textEntered);

        // The TextArea accepts Enter as a newline. A trailing newline is removed and counted as
        // pressing OK, and then only letters, digits and spaces are kept. For example, "Bob's
        // yard" followed by Enter becomes "Bobs yard" with enter set to true.
        if (textEntered.Length > 0) {
            var c = textEntered[textEntered.Length-1];
            if (c == '\n') {
                textEntered = textEntered.Substring(0, textEntered.Length-1);
                enter = true;
            }
            textEntered = new string(Array.FindAll(textEntered.ToCharArray(), ch => char.IsLetterOrDigit(ch) || ch == ' '));
        }

        // The name is cut to maxNameLength after filtering, so the limit counts only the
        // characters that are kept.
        if (textEntered.Length > maxNameLength) {
            textEntered = textEntered.Substring(0, maxNameLength);
        }

        // Focus is set again every frame, so typing keeps going to the text field.
        GUI.FocusControl("textEntry");
        GUILayout.BeginHorizontal();
        if (allowCancel && GUILayout.Button("Cancel")) {
            textEntered = "";
            // Profiles, and graveyards for a profile that has none, return to profile choice.
            // Otherwise the player goes back to the graveyard list.
            if (profile || !Profile.HasGraveyard())
                SwitchToMode(MenuMode.ChooseProfile);
            else 
                SwitchToMode(MenuMode.ChooseGraveyard);
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Ok") || enter) {
            // An empty name does nothing, including after filtering removes every character.
            if (textEntered != "") {
                if (profile) {
                    // Create returns an error message, and an empty string means success.
                    errorText = Profile.Create(textEntered);
                    if (errorText == "") {
                        textEntered = "";
						SwitchToMode(MenuMode.ChooseGraveyard);
					} else {
						showingError = true;
					}
                }
                else {
                    // A graveyard counts as taken if its save file already exists. The graveyard
                    // is not created here; the name stays in textEntered until difficulty is
                    // chosen.
                    var f = new FileInfo(Profile.saveDirectoryPrefix + textEntered + ".xml");
                    if (f.Exists) {
						errorText = "A graveyard with the name \"" + textEntered + "\" already exists.";
						showingError = true;
                    }
                    else
                        SwitchToMode(MenuMode.SelectDifficulty);
                }
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
    
    private void SelectDifficulty(bool allowCancel) {
        IntVector2 window = new IntVector2(400, 250);
        Rect r = GUIUtilityx.CentredRect(window);

        GUILayout.BeginArea(r, graveyardGUI.box);

        GUILayout.Label("Select a Difficulty", "Header");

        difficulty = GUILayout.SelectionGrid(difficulty, Difficulty.GetDifficultyNames(), 1, "lineSelector");

        GUILayout.BeginHorizontal();
        if (allowCancel && GUILayout.Button("Cancel")) {
            SwitchToMode(MenuMode.ChooseGraveyard);
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Ok")) {
            // The difficulty is stored in Difficulty.loadScreenDifficulty before StartGame loads
            // the opening cutscene. The name is cleared only after that.
            if (Profile.CreateGraveyard(textEntered)) {
                Debug.Log(textEntered);
                Difficulty.loadScreenDifficulty = difficulty;
                StartGame(textEntered, true);
                textEntered = "";
            }
			else
                Debug.LogError("Could not create graveyard");
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    private void ConfirmDelete(bool profile) {
        IntVector2 window = new IntVector2(400, 200);
        Rect r = GUIUtilityx.CentredRect(window);

        GUILayout.BeginArea(r, graveyardGUI.box);

        if (profile) {
            GUILayout.Label("Really delete " + thingToDelete + "'s profile?", "Header");
            GUILayout.Label("All graveyards and achievements will be lost");
        }
        else {
            GUILayout.Label("Really delete " + thingToDelete + "?", "Header");
        }

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Cancel")) {
            if (profile) {
                SwitchToMode(MenuMode.ChooseProfile);
            }
            else {
                SwitchToMode(MenuMode.ChooseGraveyard);
            }
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Ok")) {
            if (profile) {
                Profile.DeleteProfile(thingToDelete);
                selectedProfile = 0;
                SwitchToMode(MenuMode.ChooseProfile);
            }
            else {
                Profile.DeleteGraveyard(thingToDelete);
                // The selection is kept unless it is now past the end or still names the deleted
                // graveyard. The length test comes first so the index is never read out of range.
                // For example, with three graveyards and index 2 selected, deleting any one leaves
                // a count of 2, so the index resets to 0.
                if (selectedGraveyard >= Profile.ListGraveyards().Count
                    || thingToDelete == Profile.ListGraveyards()[selectedGraveyard].name) {
                    selectedGraveyard = 0;
                }
                SwitchToMode(MenuMode.ChooseGraveyard);
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Every screen change goes through here. Asking for the graveyard list with none, or profile
    /// choice with no profiles, turns into the matching name-entry screen instead.
    /// </summary>
    public void SwitchToMode(MenuMode mode) {
        if (mode == MenuMode.ChooseGraveyard && !Profile.HasGraveyard())
            this.mode = MenuMode.EnterGraveyardName;
        else if (mode == MenuMode.ChooseProfile && Profile.NoneExist())
            this.mode = MenuMode.EnterProfileName;
        else {
            // The scroll position is reset only when the requested mode is actually used.
            scrollPosition = Vector2.zero;
            this.mode = mode;
        }
    }

    private void PleaseWaitScreen() {
        IntVector2 window = new IntVector2(574, 296);
        // Centred across the width and placed at three quarters of the free height. On a
        // 1080-pixel screen, y = (1080 − 296) × 0.75 = 588.
        Rect r = new Rect( (Screen.width - window.x) / 2,
                                (Screen.height - window.y) * .75f,
                                window.x, window.y);
        
        GUILayout.BeginArea(r, GUIStyle.none);
        
        GUILayout.Label(pleaseWaitGraphic);
        
        GUILayout.EndArea();
    }
    
    /// <summary>
    /// The chosen graveyard is stored in Profile before the scene loads. Setting mode to PleaseWait
    /// means later GUI frames show only the wait graphic, with no Quit button.
    /// </summary>
    private void StartGame(string graveyard, bool newGame) {
        Profile.currentGraveyard = graveyard;
        mode = MenuMode.PleaseWait;
        // New games open with the cutscene, and existing graveyards go straight to the main scene.
        Application.LoadLevel(!newGame ? "Main Scene" : "OpeningCutscene");
    }
    
    /// <summary>
    /// Filled by EnterName from Profile.Create or the duplicate-name check. Shown while
    /// showingError is true.
    /// </summary>
    string errorText = "";
    bool showingError = false;
    private void DoErrorDialog() {
		IntVector2 window = new IntVector2(400, 200);
        Rect r = GUIUtilityx.CentredRect(window);

        GUILayout.BeginArea(r, GUI.skin.box);

        GUILayout.Label(errorText);

		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("OK")) {
			showingError = false;
		}
		GUILayout.EndHorizontal();
		
        GUILayout.EndArea();
	}
	private void FloatingQuitButton() {
		// Sits in the bottom-right corner with a 5-pixel margin on each side.
		Rect r = new Rect(Screen.width - 205, Screen.height - 50, 200, 45);
		if (GUI.Button(r, "Quit to Desktop")) {
			Application.Quit();
		}
	}
}
