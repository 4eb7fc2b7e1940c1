/*
 * Runs the game clock as seconds since midnight, advancing it each frame at a normal or
 * accelerated rate and firing each registered time event whose time falls inside the step just
 * taken. One static instance, set in Awake, backs every static call, so those calls need a
 * TimeManager to have awoken first. Ending a day is a chain of coroutines: OnGUI draws fades that
 * hide the screen while IncrementDay runs the registered cleanups, then either loads a pending map
 * or saves the graveyard, and resets player and camera. The dayEnding flag stops a second day end
 * from starting while one is running.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

[AddComponentMenu("Managers/TimeManager")]
public class TimeManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the static members dereference it, so calling them before any TimeManager has
    /// awoken throws a null reference.
    /// </summary>
    public static TimeManager instance;

    /// <summary>
    /// When non-null at day end, IncrementDay loads this map instead of saving, then sets it back
    /// to null.
    /// </summary>
    public static string mapToLoad = null;

    // Sessions
    public float dayStarts;	// in hours!
    /// <summary>
    /// Held in seconds, not hours: 0 is midnight and 86400 the next midnight, so 8 a.m. is 28800.
    /// </summary>
    public float timeOfDay;	// Beginning of day: 0.0 == midnight
    /// <summary>
    /// Game seconds added per real second; accelTimeSpeed replaces it while AccelerateTime holds.
    /// </summary>
    public float timeSpeed;	// seconds per second
    public float accelTimeSpeed;
    public int day;				// What CARDINAL day of the week am I
    /// <summary>
    /// Static so Pause and UnPause need no instance; while set, Update returns before moving time
    /// or firing events.
    /// </summary>
    private static bool pauseTime = false;
    private static bool forceAccel = false;

    // Day-end Fade to Black
    public float fadeOutTime = 2f,
                 fadeInTime = 1f;
    public float secondsBetweenDays = 1f;

    public bool debug = false;

    /// <summary>
    /// True from the start of a day-end coroutine until its last fade-in ends; DayEnd and
    /// ForcedDayEnd return early while it is set.
    /// </summary>
    public bool dayEnding = false;

    public Texture2D oneWhitePixel;
    private Color fadeColor = Color.black;
    /// <summary>
    /// While true, OnGUI covers the screen in fadeColor; Fade sets it and clears it only after a
    /// fade-in completes.
    /// </summary>
    private bool fading = false;

    public AudioClip dayStartSound;



    // ------------ PUBLIC PROPERTIES -------- 
    public static bool Paused { get { return pauseTime; } }
    public static float TimeOfDay { get { return instance.timeOfDay; } }

    // --------------- PUBLIC EVENT MANAGEMENT -------------


    // For other things to do things at the right time
    private List<TimeEvent> events;

    /// <summary>
    /// The time is given in hours and stored in seconds; the id is handed back to the event's
    /// Trigger, so one IEvent can tell several registrations apart.
    /// </summary>
    public static void RegisterEvent( float time, int id, IEvent eventToTrigger ) {
        ConfirmEvents();
        instance.events.Add( new TimeEvent( ConvertTime( time ), id, eventToTrigger ) );
    }

    /// <summary>
    /// Removes every registration that matches both the event object and the id.
    /// </summary>
    public static void DeregisterEvent( IEvent eventToTrigger, int id ) {
        ConfirmEvents();
        instance.events.RemoveAll( delegate( TimeEvent timeEvent ) {
            return timeEvent.eventAtTime == eventToTrigger
                && timeEvent.id == id;
        } );
    }

    // For other things to clean up whenever the day changes
    private List<ICleanup> cleanups;
    /// <summary>
    /// Holds removals requested while IncrementDay iterates cleanups; removing from that list
    /// inside its foreach would throw, so they are applied after the loop.
    /// </summary>
    private List<ICleanup> cleanupsToRemove;

    private bool cleaningUp;

    public static void RegisterCleanup( ICleanup cleanup ) {
        ConfirmCleanups();
        instance.cleanups.Add( cleanup );
    }

    public static void DeregisterCleanup( ICleanup cleanup ) {
        ConfirmCleanups();

        // cleaningUp is true only inside IncrementDay's cleanup loops.
        if ( !instance.cleaningUp )
            instance.cleanups.Remove( cleanup );
        else {
            ConfirmCleanupsToRemove();
            instance.cleanupsToRemove.Add( cleanup );
        }
    }

    public static void Pause() {
        pauseTime = true;
    }
    public static void UnPause() {
        pauseTime = false;
    }

    private static void ConfirmEvents() {
        if ( instance.events == null )
            instance.events = new List<TimeEvent>();
    }

    private static void ConfirmCleanups() {
        if ( instance.cleanups == null )
            instance.cleanups = new List<ICleanup>();
    }

    private static void ConfirmCleanupsToRemove() {
        if ( instance.cleanupsToRemove == null )
            instance.cleanupsToRemove = new List<ICleanup>();
    }

    // --------------- SAVING -------------------

    public static void SaveToXml( XmlWriter writer ) {
        writer.WriteStartElement( "day" );
        writer.WriteValue( instance.day );
        writer.WriteEndElement();
    }
    /// <summary>
    /// Resets day and clock to the start of a day before reading; expects the reader on a day
    /// element holding an integer, as SaveToXml writes it.
    /// </summary>
    public static void LoadFromXml( XmlReader reader ) {
        instance.day = 0;
        instance.timeOfDay = ConvertTime( instance.dayStarts );

        reader.ReadStartElement( "day" );
        instance.day = reader.ReadContentAsInt();
        reader.ReadEndElement();
    }


    // ----------------- IN-GAME CONTROLS ------------

    public static void DayEnd() {
        if ( instance.dayEnding ) return;

        instance.DayEndDriver();
    }

    public static void ForcedDayEnd() {
        if ( instance.dayEnding ) return;

        instance.ForcedDayEndDriver();
    }



    // TIME MANAGEMENT: Time it converted into seconds from hours for easy addition
    public static float ConvertTime( float timeInHours ) {
        // Values over 24 only log a warning and are still converted, e.g. 30 hours gives 108000.
        if ( timeInHours > 24 ) {
            Debug.LogWarning( "Converting insane time: " + timeInHours );
        }
        // e.g. 6.5 hours becomes 23400 seconds.
        return 3600 * timeInHours;
    }

    private bool AccelerateTime {
        get {
            // Fast-forwards while no jobs are queued, the road is free and day is at most 3, or
            // whenever the debug ForceAccel toggle is on.
            return ( JobManager.instance.jobQueue.Count == 0 && !JobScheduler.roadInUse
                    && day <= 3 )
                || forceAccel;
        }
    }

    // Event Handlers
    void Awake() {
        instance = this;
    }

    void Update() {
        if ( pauseTime ) return;

        // Figure out how fast time is moving and put it into a temporary variable
        float now = timeOfDay
                    + ( AccelerateTime ? accelTimeSpeed : timeSpeed )
                        * Time.deltaTime;

        // A tutorial can hold the clock at an hour: if this frame would carry time past it, time
        // stays where it was and no events fire this frame.
        if ( Tutorials.CanBlockTime() ) {
            if ( now > ConvertTime( Tutorials.CurrentTimeBlock() ) ) {
                now = timeOfDay;
            }
        }

        // Trigger any events that happen BEFORE the time is incremented
        ConfirmEvents();
        // An event fires when its time lies in (old time, new time], so one exactly at the current
        // time fired on an earlier frame and does not fire again; an event whose time has already
        // passed today waits until the clock reaches it again.
        foreach ( TimeEvent timeEvent in events ) {
            if ( timeEvent.time > timeOfDay && timeEvent.time <= now ) {
                timeEvent.eventAtTime.Trigger( timeEvent.id );
            }
        }

        timeOfDay = now;
    }


    // UI INTERACTIONS
    public void OnGUI() {
        if ( debug ) {
            windowRect = GUILayout.Window( 1, windowRect, DebugWindow, "Time" );
        }
        
        if ( fading ) {
            // fade to black / fade from black
            GUI.depth = -100000;
            GUI.color = fadeColor;
            GUI.skin = GraveyardGUI.skin;
            // Spans from one pixel outside the top-left corner to the screen edges, so the label
            // covers the whole screen.
            Rect size = new Rect( -1, -1, Screen.width + 1, Screen.height + 1 );
            GUI.Label( size, "", "white" );
        }
    }

    /// <summary>
    /// Builds a 12-hour clock string: 49500 seconds gives hours 13 and minutes 825 % 60 = 45, then
    /// "1:45 pm"; 0 seconds gives hour 0, shown as 12, so "12:00 am".
    /// </summary>
    public string toString() {
        // For semantics
        bool pm = false;

        // Convert time into managable formats
        int hours = (int)instance.timeOfDay / 3600;
        int minutes = (int)instance.timeOfDay / 60 % 60;

        // Deal with noon / pm
        if ( hours >= 12 ) { pm = true; }
        if ( hours > 12 ) { hours -= 12; }
        if ( hours == 0 ) { hours = 12; }

        return string.Format( "{0}:{1:0#}", hours, minutes ) + ( !pm ? " am" : " pm" );
    }




    /// <summary>
    /// The debug window starts at x = Screen.width, a quarter of the screen wide and half of it
    /// tall.
    /// </summary>
    Rect windowRect = new Rect( Screen.width, Screen.height / 4, Screen.width / 4, Screen.height / 2 );
    void DebugWindow( int id ) {
        Rect dragArea = new Rect( 0, 0, 100000, 30 );
        GUI.DragWindow( dragArea );

        GUILayout.BeginHorizontal();
        GUILayout.Label( "Day: " + day );
        GUILayout.FlexibleSpace();
        GUILayout.Label( " Time: " + (int)timeOfDay / 3600 );
        GUILayout.EndHorizontal();


        // Writes straight into timeOfDay across a whole day of seconds; because Update only checks
        // one frame's step, events between the old and new value are skipped.
        timeOfDay = GUILayout.HorizontalSlider( timeOfDay, 0f, 86400f );
        GUILayout.BeginVertical();
        // These toggles write the static flags, so they affect Paused and AccelerateTime at once.
        pauseTime = GUILayout.Toggle( pauseTime, "Pause" );
        forceAccel = GUILayout.Toggle( forceAccel, "ForceAccel" );
        if ( AccelerateTime ) {
            GUILayout.Label( "ACCEL." );
        }
        else {
            GUILayout.Label( "c:" + JobManager.instance.jobQueue.Count + " riu?:" + JobScheduler.roadInUse );
        }
        GUILayout.EndVertical();

    }
    [ContextMenu( "End Day" )]
    void DayEndDriver() {
        StartCoroutine( DayEndLoop() );
    }

    /// <summary>
    /// Fades to black, puts the player back on foot with the walk tool, then holds black for
    /// secondsBetweenDays.
    /// </summary>
    IEnumerator DayEndLoop() {
        dayEnding = true;
        InterfaceStates.Set( InterfaceState.PAUSED );

        yield return StartCoroutine( Fade( true ) );
        Player.tools.SwitchTool( Tools.WALK, true );
        Player.SwitchToPerson();
        yield return new WaitForSeconds( secondsBetweenDays );

        // Started by name because StopCoroutine with a string stops only coroutines started by
        // that string; this cuts the fade-in off once the day-end screen closes.
        StartCoroutine( "Fade", false );
        yield return StartCoroutine( DayEndScreen.Show() );
        StopCoroutine( "Fade" );

        Debug.Log( "about to fade out" );
        // Goes black again before the screen is hidden and IncrementDay resets or reloads the
        // world, so those changes happen out of sight.
        yield return StartCoroutine( Fade( true ) );
        Debug.Log( "about to hide day end screen" );
        DayEndScreen.Hide();

        AudioSource.PlayClipAtPoint( dayStartSound, Vector3.zero, .5f );

        IncrementDay();

        Player.SwitchToPerson();
        // Tutorial still plays during day end screen
        if ( !Tutorials.instance.ShowTutorials() )
            InterfaceStates.Set( InterfaceState.NORMAL );

        // The last fade-in; clearing dayEnding afterwards lets the next day end start.
        yield return StartCoroutine( Fade( false ) );
        dayEnding = false;
    }

    [ContextMenu( "End Day by Ghost" )]
    void ForcedDayEndDriver() {
        StartCoroutine( ForcedDayEndLoop() );
    }

    IEnumerator ForcedDayEndLoop() {
        dayEnding = true;
        // The game pauses only if no tutorial tip is on screen.
        if ( !Tutorials.instance.showingTip ) {
            Debug.Log( "ForcedDayEndLoop... pausing game." );
            InterfaceStates.Set( InterfaceState.PAUSED );
        }
        else {
            Debug.Log( "ForcedDayEndLoop, but was showingTip" );
        }

        StartCoroutine( PlayerCameraControl.instance.DeathSpin() );
        // Times the fade-out at the start of DayEndLoop to end with the spin: with spinLength 5
        // and fadeOutTime 2 this waits 3 seconds, and the fade covers the spin's last 2.
        yield return new WaitForSeconds( PlayerCameraControl.instance.spinLength - fadeOutTime );

        yield return StartCoroutine( DayEndLoop() );
    }

    /// <summary>
    /// percentage runs from 0 to 1 over the duration; fading out lerps clear to black, fading in
    /// reverses it, e.g. 0.5 s into a 2 s fade-out is a quarter black. The color ends black, and
    /// fading stays true after a fade-out, so the screen stays black until a fade-in finishes.
    /// </summary>
    public IEnumerator Fade( bool fadeOut ) {
        fading = true;

        float startTime = Time.time,
              timeDelta = fadeOut ? fadeOutTime : fadeInTime;
        while ( Time.time < startTime + timeDelta ) {
            float percentage = ( Time.time - startTime ) / timeDelta;
            if ( !fadeOut ) {
                percentage = 1 - percentage;
            }
            fadeColor = Color.Lerp( Color.clear, Color.black, percentage );
            // Yields for one frame.
            yield return 1;
        }
        fadeColor = Color.black;
        if ( !fadeOut )
            fading = false;
    }


    /// <summary>
    /// Resets the clock to dayStarts, then runs every registered cleanup; both branches set
    /// cleaningUp around the loop so that DeregisterCleanup calls made by a cleanup are deferred to
    /// cleanupsToRemove.
    /// </summary>
    public void IncrementDay() {
        instance.day++; instance.timeOfDay = ConvertTime( this.dayStarts );
        ConfirmCleanups();
        ConfirmCleanupsToRemove();

        // With a pending map, cleanups get CleanupForLoad, the map loads and mapToLoad is cleared
        // so that later day ends save normally.
        if ( mapToLoad != null ) {
            cleaningUp = true;
            foreach ( ICleanup cleanup in cleanups ) {
                cleanup.CleanupForLoad();
            }
            foreach ( ICleanup cleanup in cleanupsToRemove ) {
                cleanups.Remove( cleanup );
            }
            cleanupsToRemove.Clear();
            cleaningUp = false;

            SaveLoad.LoadGraveyard( mapToLoad );
            mapToLoad = null;
            Stock.UpdateAvailability();
        }
        else {
            // A normal day: cleanups run, jobs advance, stock updates, and the graveyard is saved
            // under the current profile's name.
            cleaningUp = true;
            foreach ( ICleanup cleanup in cleanups ) {
                cleanup.Cleanup();
            }
            foreach ( ICleanup cleanup in cleanupsToRemove ) {
                cleanups.Remove( cleanup );
            }
            cleanupsToRemove.Clear();
            cleaningUp = false;

            JobManager.IncrementDay();
            Stock.UpdateAvailability();


            SaveLoad.SaveGraveyard( Profile.currentGraveyard + ".xml" );
        }



        // Runs after either branch: interface states, tool, funeral paths, boss road flag, player
        // position and camera are reset.
        InterfaceStates.Clear();
        // The walk tool is only forced when the player holds nothing.
        if ( Player.holding == null )
            Player.tools.SwitchTool( "Walk", true );

        FuneralScheduler.ResetPaths();
        JobScheduler.bossRoadInUse = false;

        Player.ResetPosition();
        PlayerCameraControl.instance.ResetCamera();
    }

}
/// <summary>
/// One registration: a time in seconds since midnight, the IEvent to trigger and the id passed back
/// to it.
/// </summary>
public class TimeEvent {

    public float time;
    public IEvent eventAtTime;
    public int id;

    public TimeEvent( float time, int id, IEvent eventAtTime ) {
        this.time = time;
        this.eventAtTime = eventAtTime;
        this.id = id;
    }

}
