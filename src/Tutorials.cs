/*
 * Runs the scripted tutorial as an ordered list of stages and gates player actions on the current
 * stage. Gameplay code asks the static queries whether an action is allowed, and calls Action with
 * a stage index when the player does the matching thing, which advances the stage. Stage -1 is the
 * day-1 intro choice. Each advance clears screen indicators, sets up the next indicator and plays
 * the stage's audio. Passing the last stage marks the main tutorials done. OnGUI draws the intro,
 * stage popups and tips, which pause time while open, plus a quit dialogue and store help. XML
 * saves the settings and tip completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using System.Linq;

public class Tutorials : MonoBehaviour, ICursorOccluding {

    /// <summary>
    /// Order matters, because stage is an index into this array and the index fields below refer to
    /// positions in it.
    /// </summary>
    public TutorialStage[] stages;

    /// <summary>
    /// Stage indices that this class and gameplay code compare with stage, or pass to Action.
    /// </summary>
    public int      moveAroundIndex;
    public int      stageWhereYouCantDecline;
    public int      speakToNPCIndex;
    public int      acceptJobIndex;
    public Rect     walkArea;
    public Rect     walkIntoYardArea;
    public int      walkIntoYardIndex;
    public int      pickShovelIndex;
    public int      finishedDigIndex;
    public int      goToGraveDepotIndex;
    public int      tookGraveIndex;
    public int      placedGraveIndex;
    public int      useChiselIndex;
    public int      engraveTheOneNameIndex;
    public int      talkToFuneralNPCIndex;
    public int      firstNudgeSegment;
    public int      mustAcceptSecondJobIndex;
    public int      enterDecorationTutorial;
    public int      mouseOverJobPaneIndex;
    public int      goToStructureDepotIndex;
    public int      tookStructureIndex;
    public int      placedStructureIndex;
    public int      goToFlowerDepotIndex;
    public int      tookFlowerIndex;
    public int      placedFlowerIndex;
    public int      secondNudgeSegment;
    public int      enterEndDayTutorial;
    public int      endTheDayIndex;
    public int      clickSleepIndex;
    public int      thirdNudgeSegment;
    public int      laidPathIndex;
    public int      stageWhereYouCantAccept;
    public int      declineJobIndex;

    public static bool isAllowedToWalk = false;

    public SpecialTip[] tips;

    static public Tutorials instance;

    public int width = 300;
    public int height = 200;

    /// <summary>
    /// Cleared when the player picks the veteran option or confirms quitting; restored by
    /// LoadFromXml.
    /// </summary>
    private bool playerWantsTutorials = true; 
    public bool mainTutorialsDone = false;

    /// <summary>
    /// Keeps ActivatePopup and DeactivatePopup paired, so the interface state is pushed and popped
    /// once and time is paused and unpaused once per popup.
    /// </summary>
    private bool popupActive = false;
    private Rect popupRect;
    private Rect directiveRect;

    private Grave firstGrave;

    public bool showingTip = false;

    private string currentTipString;
    private float currentTipDelay;

    public static bool    usedAxe;
    public static bool    hasDeclinedRich;

    private bool quitTutorialDialogue = false;
    public Texture redgreenyellowExplain;

    /// <summary>
    /// -1 means the intro has not been answered. A value at or past stages.Length means the
    /// sequence is finished.
    /// </summary>
    public int stage = -1;

    public AudioSource speaker;

    // for guidance system
    public static string toolToIndicate;
    public static bool   requestIndicator;

    public static bool PlayerWantsTutorials { get { return instance.playerWantsTutorials; } }

    /// <summary>
    /// Editor command. Sorting changes every stage's index, so the index fields must match the new
    /// order.
    /// </summary>
    [ContextMenu("Sort Array by Name")]
	public void SortArray () {
        Array.Sort( stages, (a, b) => a.name.CompareTo(b.name));
	}

    /// <summary>
    /// Editor command that inserts two blank stages after index 16. Trace: entries 0 to 16 copy
    /// straight over. At i == 16 the loop skips ahead so i resumes at 19, which reads old 17. Every
    /// later old entry shifts up by two, and slots 17 and 18 get new stages.
    /// </summary>
    [ContextMenu("Fix Array")]
    public void FixArray ()
    {
        int amountToShift = 16;
        int numberToAdd = 2;

        TutorialStage[] newStages = new TutorialStage[stages.Length + numberToAdd];
        for (int i = 0; i < newStages.Length; i++)
        {
            int inputIndex = (i <= amountToShift ? i : i - numberToAdd);
            newStages[i] = stages[inputIndex];

            if (i == amountToShift)
            {
                i += numberToAdd;
            }
        }

        for (int i = amountToShift + 1; i < (amountToShift + 1) + numberToAdd; i++) {
            newStages[i] = new TutorialStage();
        }
        stages = newStages;
    }

	// Use this for initialization
	void Awake () {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("Two Tutorial instances.", this);
        }
	}
    
    void Start()
    {

        // Lets the interface layer ask OccludesPosition whether popups cover the cursor.
        InterfaceStates.RegisterCursorOcclusion(this);
    }

    // for disabling everything at the beginning
    public bool ShowTutorials()
    {
        // False once the player opts out or the last stage has been passed.
        return playerWantsTutorials && !mainTutorialsDone;
    }

    public static bool IsNudgeStage()
    {
        // An out-of-range stage, including -1 and the finished state, never counts as a nudge.
        if (instance.stage < 0 || instance.stage >= instance.stages.Length) 
            return false;

        return (instance.stages[instance.stage].type == TutorialStageType.NUDGE);
    }

    void ActivatePopup(float delay)
    {
        // OnGUI calls this every frame while a popup shows. The guard makes only the first call
        // push state, pause and start the fade.
        if (popupActive)
            return;

        InterfaceStates.SetAndPush(InterfaceState.TUTORIALPOPUP);
        TimeManager.Pause();
        popupActive = true;

        StartCoroutine(FadeIn(delay));
        
    }

    public void DeactivatePopup()
    {
        if (!popupActive)
            return;

        InterfaceStates.Pop();
        TimeManager.UnPause();
        popupActive = false;
        // Resetting alpha makes the next popup fade in from zero instead of appearing at once.
        popupAlpha = 0;
    }

    private float popupAlpha = 0f;
    IEnumerator FadeIn(float delay)
    {
        popupAlpha = 0f;
        yield return new WaitForSeconds(delay);
        
        // After the delay, alpha rises 0.1 per frame, so a popup is fully opaque about 10 frames
        // later.
        while (popupAlpha < 1f)
        {
            popupAlpha = Mathf.Clamp01(popupAlpha + .1f);
            yield return 1;
        }
        yield break;
    }


    static void GoToNextStage()
    {
        instance.stage++;

        // Reaching stage 31 grants 1 money.
        if (instance.stage == 31) {
            Player.AddMoney(1, false, false);
        }

        ScreenspaceIndicatorManager.ClearAllIndicators();

        // Running off the end finishes the main tutorial and unpauses time. The early return keeps
        // the array from being indexed past its end.
        if (instance.stage >= instance.stages.Length)
        {
            instance.mainTutorialsDone = true;
            TimeManager.UnPause();
            return;
        }

        // The object may not exist yet, so FindInTime polls for it instead of indicating it now.
        if (instance.stages[instance.stage].gameObjToIndicate != "")
        {
            instance.StartCoroutine(FindInTime(instance.stages[instance.stage].gameObjToIndicate));
        }

        // "jobpane" is a screen-space target: a fixed point 175 px in from the right edge and 70
        // px down.
        if (instance.stages[instance.stage].toolToIndicate == "jobpane")
        {
            Vector2 pos = new Vector2(Screen.width - 175, 70);
            ScreenspaceIndicatorManager.AddIndicator(pos);
        }
        else if (instance.stages[instance.stage].toolToIndicate != "")
        {
            toolToIndicate = instance.stages[instance.stage].toolToIndicate;
            requestIndicator = true;
        }

        if (instance.stages[instance.stage].audio)
        {
            TutorialAudio(instance.stages[instance.stage].audio);
        }
    }

    static void TutorialAudio(AudioClip clip)
    {
        // Stopping first cuts off any earlier line. A null clip leaves the speaker silent.
        instance.speaker.Stop();
        instance.speaker.clip = clip;
        if (instance.speaker.clip)
            instance.speaker.Play();
    }

    static IEnumerator FindInTime(string s)
    {
        yield return new WaitForSeconds(.5f);

        // Polls every half second until the named object exists. The tutorials are checked again
        // afterwards because the player may have quit during the wait.
        while (!GameObject.Find(s))
            yield return new WaitForSeconds(.5f);

        if (!instance.ShowTutorials())
            yield break;

        ScreenspaceIndicatorManager.AddIndicator(GameObject.Find(s).transform.position);
    }

    // ---------------------------
    // ---------------------------
    // Actions one can take to push themselves in the sandbox
    // ---------------------------
    // ---------------------------

    public static bool Action(int i)
    {
        // With tutorials off, every action counts as allowed. Otherwise only the action matching
        // the current stage succeeds, and that success also advances the stage.
        if (!instance.ShowTutorials())
        {
            return true;
        }

        if (instance.stage == i) {
            GoToNextStage();
            return true;
        }
        return false;
    }

    public static bool ShowTip(string s)
    {
        // Tips are refused when tutorials are off or a day is ending. Before the main tutorial
        // ends, only "gogetcash" is allowed.
        if (!instance.playerWantsTutorials || (!instance.mainTutorialsDone && s != "gogetcash") || TimeManager.instance.dayEnding)
            return false;

        foreach (SpecialTip tip in instance.tips)
        {
            if (tip.name == s)
            {
                // Each tip shows at most once, since complete is set here. A tip also waits if
                // another tip or the help screen is open, and then returns false without being
                // marked.
                if (!tip.complete && !instance.showingTip && !HelpScreen.instance.showingHelp)
                {
                    TimeManager.Pause();
                    tip.complete = true;
                    instance.showingTip = true;

                    instance.currentTipString = tip.message;
                    instance.currentTipDelay = tip.delay;

                    TutorialAudio(tip.audio);
                    return true;                    
                }
                return false;
            }
        }
        // Reached only when no tip matches the name.
        Debug.LogError("Couldn't find tip with name: `" + s + "`.");
        return false;

    }

    public static bool ShouldIndicate(string s)
    {
        // True only while the current in-range stage names exactly this tool.
        return (instance.ShowTutorials() && instance.stage >= 0
               && instance.stage < instance.stages.Length
               && s == instance.stages[instance.stage].toolToIndicate);
    }

    public static void ClickedIndicatedTool()
    {
        // Advances only for stages flagged so that clicking the indicated tool completes them.
        if (instance.ShowTutorials()
            && instance.stage >= 0
            && instance.stage < instance.stages.Length
            && instance.stages[instance.stage].clickingToolAdvancesTut)
        {
            GoToNextStage();
        }
    }

    // Allows you to create funeral or flower square...
    public static bool SpecialSquareAllowed()
    {
        // With tutorials off, every special square is allowed. Before the intro choice, none is.
        // Otherwise the current stage's flag decides.
        if (!instance.ShowTutorials() || instance.stage > instance.stages.Length)
            return true;

        if (instance.stage < 0)
            return false;

        return instance.stages[instance.stage].specialSquareAllowed;
    }

    public static bool ZombiesAllowed()
    {
        // Depends on the day and the opt-out only, not on tutorial progress. Zombies stay off
        // until day 4 for anyone following tutorials.
        return (!instance.playerWantsTutorials || TimeManager.instance.day > 3);
    }

    public static bool AllowedToPickTool(string s)
    {

        // Nudge stages let the player roam with any tool. Otherwise only Walk and the one tool the
        // stage names can be picked.
        if (!instance.ShowTutorials() || IsNudgeStage())
        {
            return true;
        }

        if (instance.stage == -1)
            return false;

        // If it's past the end, throw everything away...
        if (instance.stage > instance.stages.Length)
            return true;

        return (s == "Walk" || s == instance.stages[instance.stage].blockAllToolsButWalkAnd);
    }

    // ---------------------------
    // ---------------------------
    // Actions that the player just can't right now
    // ---------------------------
    // ---------------------------

    public static bool AllowedToDeclineJob()
    {
        if (!instance.ShowTutorials()) {
            return true;
        }
        // Declining is blocked at two stages: the first job and the second job the player must
        // accept.
        return (instance.stage != instance.stageWhereYouCantDecline) && 
            instance.stage != instance.mustAcceptSecondJobIndex;
    }

    public static bool AllowedToAcceptJob(Job j)
    {
        // Order matters. Opted-out players may accept anything. Players past the tutorials may
        // accept anything only once hasDeclinedRich is set. Everyone else is limited to NORMAL
        // jobs, and to none at stageWhereYouCantAccept.
        if (!PlayerWantsTutorials)  return true;
        if (!instance.ShowTutorials() && hasDeclinedRich)  return true;

        // Can't take funeral jobs until you want to do funerals.
        if (j.type != JobType.NORMAL)
            return false;

        return !(instance.stage == instance.stageWhereYouCantAccept);
    }

    public static bool CanBuyExpansion()
    {
        // ShowTutorials is true only while mainTutorialsDone is false, so in effect this is
        // allowed only when tutorials are not showing. CanSave and DigRewardsAllowed behave the
        // same way.
        if (!instance.ShowTutorials()) {
            return true;
        }

        return instance.mainTutorialsDone;
    }

    public static bool CanSave()
    {
        if (!instance.ShowTutorials()) {
            return true;
        }

        return instance.mainTutorialsDone;
    }

    public static bool CanCancelEngrave()
    {
        // Cancelling is locked during guided stages and freed on nudge stages, where the player
        // acts on their own.
        return !instance.ShowTutorials() || IsNudgeStage();
    }

    public static bool CanCancelSleep()
    {
        return !instance.ShowTutorials();
    }

    public static bool CanCancelBuyOrTake()
    {
        return !instance.ShowTutorials() || IsNudgeStage();
    }

    public static bool CanUseLithodeSpot()
    {
        return !instance.ShowTutorials();
    }

    public static void RecordFirstGrave(Grave g)
    {
        instance.firstGrave = g;
    }

    public static bool WithinRangeOfFirstGrave(Square s)
    {
        // False until RecordFirstGrave has run.
        if (instance.firstGrave == null)
            return false;

        return Grave.GetSurroundingSelection(instance.firstGrave).Contains(s.location);
    }

    // no time block when the unpredictability of the first job is foisted upon the player...
    public static bool CanBlockTime()
    {
        // Time limits apply only inside the tutorial, after the intro choice.
        return instance.ShowTutorials() && instance.stage != -1;
    }

    public static float CurrentTimeBlock()
    {
        // 9999 is returned as an effectively unlimited limit for callers that ask outside a valid
        // stage.
        if (!instance.ShowTutorials() || instance.stage == -1 || instance.stage >= instance.stages.Length) {
            print("Asking for CurrentTimeBlock when you really shouldn't... You'll also get an insane time message.");
            return 9999f;
        }

        return instance.stages[instance.stage].maximumTime;
    }

    public static bool AllowedToAccessStock(StockCategory type)
    {
        if (!instance.ShowTutorials()) return true;

        // -----------------

        if (type == StockCategory.Headstone) {
            // Action runs first inside each condition. Opening the depot at its matching stage
            // both grants access and advances the tutorial. The nudge-stage checks only grant
            // access.
            if (
                Action(instance.goToGraveDepotIndex) ||
                instance.stage == instance.firstNudgeSegment 
                || instance.stage == instance.thirdNudgeSegment)
                return true;
        }

        if (type == StockCategory.Structure) {
            if (
                Action(instance.goToStructureDepotIndex) 
                || instance.stage == instance.thirdNudgeSegment)
                return true;
        }

        if (type == StockCategory.Flower) {
            if (
                Action(instance.goToFlowerDepotIndex) 
                || instance.stage == instance.thirdNudgeSegment)
                return true;
        }

        return false;
    }

    public static bool DigRewardsAllowed()
    {
        if (!instance.ShowTutorials()) {
            return true;
        }

        return instance.mainTutorialsDone;
    }

    // -----------
    
    public static void GrayOutLastRect()
    {

        // GetLastRect gives a real rectangle only during Repaint, so the "disabled" overlay is
        // drawn over the previous control only then.
        if (Event.current.type == EventType.Repaint)
        {
            Rect lastRect = GUILayoutUtility.GetLastRect();
            GUI.Label(lastRect, "", "disabled");
        }
    }
    
    /// <summary>
    /// Writes a tutorials element carrying four boolean attributes, with one tutorialtip child per
    /// tip holding its name and completion.
    /// </summary>
    public static void SaveToXml(XmlWriter writer)
    {
        writer.WriteStartElement("tutorials");
        
        writer.WriteStartAttribute("enabled");
        writer.WriteValue(instance.playerWantsTutorials);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute("displayStoreHelp");
        writer.WriteValue(displayStoreHelp);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute("usedAxe");
        writer.WriteValue(usedAxe);
        writer.WriteEndAttribute();

        writer.WriteStartAttribute("hasDeclinedRich");
        writer.WriteValue(hasDeclinedRich);
        writer.WriteEndAttribute();

        foreach (SpecialTip tip in instance.tips)
        {
            writer.WriteStartElement("tutorialtip");
            
            writer.WriteStartAttribute("name");
            writer.WriteValue(tip.name);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("complete");
            writer.WriteValue(tip.complete);
            writer.WriteEndAttribute();
            
            writer.WriteEndElement();
        }
        
        writer.WriteEndElement();
    }
    
    public static void LoadFromXml(XmlReader reader)
    {
        // Expects the reader on the tutorials start element written by SaveToXml.
        if (reader.LocalName != "tutorials") {
            Debug.LogError("xml error near tutorials");
            return;
        }
        
        instance.playerWantsTutorials = bool.Parse(reader.GetAttribute("enabled"));

        displayStoreHelp = bool.Parse(reader.GetAttribute("displayStoreHelp"));

        usedAxe = bool.Parse(reader.GetAttribute("usedAxe"));

        hasDeclinedRich = bool.Parse(reader.GetAttribute("hasDeclinedRich"));

        // Any save from after day 1 counts as past the main tutorial. This relies on TimeManager's
        // day being loaded before this runs.
        if (TimeManager.instance.day != 1)
        {
            instance.mainTutorialsDone = true;
        }

        // Tips are matched by name, and saved names with no matching tip are ignored. Any node
        // other than a tip or the closing tutorials tag aborts the load.
        while (reader.Read()) {
            
            if (reader.LocalName == "tutorialtip")
            {
                string s = reader.GetAttribute("name");
                bool complete = bool.Parse(reader.GetAttribute("complete"));
                
                foreach (SpecialTip tip in instance.tips) {
                    if (tip.name == s)
                    {
                        tip.complete = complete;
                    }
                }
            }
            else if (reader.LocalName == "tutorials" && reader.NodeType == XmlNodeType.EndElement)
            {
                break;
            }
            else
            {
                Debug.LogError("xml error near tutorial tips");
                return;
            }
        }
        
        // Consumes the closing tutorials tag that broke the loop, leaving the reader on the next
        // sibling.
        reader.ReadEndElement();// end element for tutorials
    }
    
    void OnGUI()
    {
        GUI.skin = GraveyardGUI.skin;
        GUI.depth = -99;
        // Centres the popup. For example, a 1280x720 screen with 300x200 gives a box at (490,
        // 260).
        popupRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);

        if (storeMenuOpen && displayStoreHelp && playerWantsTutorials)
        {
            // Restarts store audio only when another clip is loaded, so it does not replay every
            // frame.
            if (storeAudio && speaker.clip != storeAudio)
                TutorialAudio(storeAudio);
            GUI.Label(storeHelpRect, storeHelp, "tutorialBox");
        }

        // A stage with an empty name, or a nudge stage, shows no popup and waits for the player's
        // action instead.
        bool stagePopup = ShowTutorials() && stage >= 0 && stage < stages.Length && stages[stage].name != "" && !IsNudgeStage();
        // Priority order: the quit dialogue first, then the day-1 intro, then a tip or stage
        // popup. A tip wins over a stage popup.
        if (quitTutorialDialogue)
        {
            GUILayout.BeginArea(popupRect, GUIStyle.none);
            GUILayout.BeginVertical("TutorialBox");
            GUILayout.Label("Do you want to quit the tutorial?", "TutorialText");
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Yes", "TutorialButton"))
            {
                playerWantsTutorials = false;
                showingTip = false;
                ScreenspaceIndicatorManager.ClearAllIndicators();
            }
            // Also closes the dialogue the frame after Yes is pressed, since playerWantsTutorials
            // is then false.
            if (GUILayout.Button("No", "TutorialButton") || !playerWantsTutorials)
                quitTutorialDialogue = false;
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
        else if (ShowTutorials() && stage == -1 && TimeManager.instance.day == 1)
        {
            TutorialIntro();
        }
        else if (showingTip || stagePopup)
        {
            // Nothing is drawn until the fade has started, so a tip with a delay stays hidden for
            // that long.
            ActivatePopup(showingTip ? currentTipDelay : 0f);
            if (popupAlpha > 0f)
                GUIPopupBox(showingTip ? currentTipString : stages[stage].name, !showingTip);
        }
    }

    void GUIPopupBox(string s, bool mainTut)
    {
        Color c = new Color(1, 1, 1, popupAlpha);
        GUI.color = c;

        GUILayout.BeginArea(popupRect, GUIStyle.none);
        GUILayout.BeginVertical("TutorialBox");
        
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("", "TutorialLabel");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        // A double underscore in a message becomes a blank line.
        GUILayout.Label(s.Replace("__", "\n\n"), "TutorialText");

        // Messages containing this phrase also show the redgreenyellowExplain texture.
        if (s.Contains("specifically ask for."))
        {
            GUILayout.Label(redgreenyellowExplain);
        }

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Okay", "TutorialButton"))
        {
            // Stage popups advance the tutorial when dismissed. Tips only close and clear their
            // indicators.
            DeactivatePopup();
            if (mainTut) {
                GoToNextStage();
            } else {
                ScreenspaceIndicatorManager.ClearAllIndicators();
                showingTip = false;

            }
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.EndArea();

        // Drawn after the layout area so it sits on top of the box's corner.
        CloseButton(popupRect);

        // Restores full opacity so the fade does not leak into later GUI drawing.
        GUI.color = Color.white;

    }

    /// <summary>
    /// Static so the store code can read it; it is also saved with the other tutorial settings.
    /// </summary>
    public static bool displayStoreHelp = true;
    
    public void TutorialIntro()
    {   
        ActivatePopup(0f);

        GUILayout.BeginArea(popupRect, GUIStyle.none);
        GUILayout.BeginVertical("TutorialBox");
        
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("", "TutorialLabel");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Label("Welcome to \n Mr. Jones' Graveyard Shift", "TutorialText");
       
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        GUILayout.BeginVertical();
        if (GUILayout.Button("This is my first time playing", "TutorialButton"))
        {
            // Starting fresh clears any selected tool and moves from stage -1 to 0.
            Tools.instance.SelectNoTool();
            DeactivatePopup();
            GoToNextStage();
        }
       
        if (GUILayout.Button("I'm a seasoned graveyard veteran", "TutorialButton"))
        {
            DeactivatePopup();
            playerWantsTutorials = false;
            // Skipping the tutorial moves the job queue past its early jobs.
            JobManager.MoveToLastEarlyJob();

        }
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.EndArea();
        
    }

    public bool OccludesPosition(Vector2 position) {
        // The position is ignored, so any open popup or the quit dialogue blocks the whole screen.
        return popupActive || quitTutorialDialogue;
    }

    void CloseButton(Rect r) {
        // A 41 px icon overhanging the box's top-right corner by 8 px each way. With the 300x200
        // box at (490, 260), it sits at (757, 252).
        Rect iconRect = new Rect(r.x + r.width - 41 + 8, r.y - 8, 41f, 41f);
        
        if (GUI.Button(iconRect, "", "tutorialx")) {
            DeactivatePopup();
            quitTutorialDialogue = true;
        }
    }

    // fields for storeMenu point here

    public string storeHelp;
    public AudioClip storeAudio;
    /// <summary>
    /// Read in OnGUI to decide whether to show store help.
    /// </summary>
    public static bool storeMenuOpen = false;

    public Rect storeHelpRect;
}
