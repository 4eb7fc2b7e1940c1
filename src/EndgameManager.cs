/*
 * Ends a game through a small per-frame state machine. EndTheGame records the score and arms the
 * machine. Update then captures the final money and day, loads the closing cutscene and turns on
 * the queued trophies, and OnGUI finally draws a newspaper with the stats. The scored flag, final
 * stats and trophy list are static, so they outlive scene loads, and only the scored flag goes
 * into save files.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class EndgameManager : MonoBehaviour
{
    private enum EndgameState
    {
        NON,
        LOAD_CONCLUSION,
        SHOW_TROPHIES,
        DISPLAY_STATS
    }

    /// <summary>
    /// Set by EndTheGame or by a loaded save, and reported by AbleToOfferEndgame.
    /// </summary>
    private static bool gameHasBeenScored = false;
    private static int endMoney;
    private static int endDay;
    private static List<string> trophiesToDisplay = new List<string>();
    private static string grade;
    public static EndgameManager instance;

    /// <summary>
    /// Starts at NON, where neither Update nor OnGUI does anything.
    /// </summary>
    private EndgameState state;


    public bool displayStats;
    public Texture newspaper;
    public float width = 300;
    public float height = 200;

    private void Awake()
    {
        // Unlike Difficulty, a duplicate destroys only this component and leaves its GameObject in
        // place.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Debug.Log("Two endgame managers, destroying new one", this);
            Destroy(this);
        }
    }
    
    public static void SaveToXml(XmlWriter writer)
    {
        writer.WriteStartElement("endgame");

        writer.WriteStartAttribute("hasBeenScored");
        writer.WriteValue(gameHasBeenScored);
        writer.WriteEndAttribute();

        writer.WriteEndElement();
    }

    public static void LoadFromXml(XmlReader reader)
    {
        if (reader.LocalName == "endgame")
        {
            // bool.Parse throws if the attribute is missing or is not a boolean string.
            gameHasBeenScored = bool.Parse(reader.GetAttribute("hasBeenScored"));
            reader.Read();
        }
        else
        {
            Debug.LogError("Unexpected Xml State near EndgameManager : token " + reader.LocalName);
        }
    }

    private void Update()
    {
        switch (state)
        {
            // Money and day are copied before the scene changes so the stats page can still show
            // them after the load.
            case EndgameManager.EndgameState.LOAD_CONCLUSION :
                endMoney = Player.money;
                endDay = TimeManager.instance.day;
                Application.LoadLevel("ClosingCutscene");
                // Trophies are turned on during a following Update, once the cutscene scene should
                // contain the EndgameTrophyManager object.
                state = EndgameManager.EndgameState.SHOW_TROPHIES;
                break;
            case EndgameManager.EndgameState.SHOW_TROPHIES :
                EndgameTrophyManager trophyManager = GameObject.Find("EndgameTrophyManager").GetComponent(typeof(EndgameTrophyManager)) as EndgameTrophyManager;
                foreach (string s in trophiesToDisplay)
                {
                    trophyManager.displayTrophy(s);
                }
                // DISPLAY_STATS has no Update case, so the machine stays in that state.
                state = EndgameManager.EndgameState.DISPLAY_STATS;
                break;
        }
    }

    private void OnGUI()
    {
        GUI.skin = GraveyardGUI.skin;

        switch (state)
        {
            case EndgameState.DISPLAY_STATS :
                if (displayStats)
                {
                    // The newspaper box is centred horizontally and rests on the bottom edge.
                    // Every later rect is a fixed pixel offset from its top-left corner.
                    Rect newsBox = new Rect((Screen.width - width) / 2,
                                            Screen.height - height,
                                            width, height);
                    GUI.Box(newsBox, newspaper, GUIStyle.none);

                    Rect articleBode = new Rect(newsBox.x + 56,
                                                newsBox.y + 348,
                                                407, 123);
                    string joneses = "LOREM IPSUM CITY -- An unassuming and endearing little man by the name of Mr. M. Jones was awarded the International Award for Really Great Graveyard in a ceremony yesterday."
                        + " \"I couldn't have done it without my manager, " + Profile.currentProfile + "\" Jones commented. His plan is to go on vacation for a while, taking a break from the hectic world of graveyarding."
                        + " The award winning graveyard \"" + Profile.currentGraveyard + "\" will be accepting new customers when Jones returns from his hard earned break.";
                    GUI.Box(articleBode, joneses, "newspaperText");

                    Rect date = new Rect(newsBox.x + 254,
                                         newsBox.y + 135,
                                         208, 18);
                    // The printed date is the machine's current date in long date format, not an
                    // in-game day.
                    System.DateTime theTime = System.DateTime.Now;
                    GUI.Box(date, theTime.ToString("D"), "newspaperTextCenter");

                    Rect dayPlaying = new Rect(newsBox.x + 552,
                                      newsBox.y + 174,
                                      101, 28);
                    Rect playerMoney = new Rect(newsBox.x + 552,
                                      newsBox.y + 206,
                                      101, 28);
                    Rect percentageDone = new Rect(newsBox.x + 580,
                                      newsBox.y + 236,
                                      73, 31);
                    Rect gradeText = new Rect(newsBox.x + 523,
                                      newsBox.y + 340,
                                      105, 57);
                    GUI.Box(dayPlaying, endDay.ToString(), "newspaperTextStat");
                    GUI.Box(playerMoney, "$" + GraveyardGUI.Cash(endMoney), "newspaperTextStat");
                    GUI.Box(percentageDone, "100%", "newspaperTextStat");
                    GUI.Box(gradeText, grade, "newspaperTextGrade");
                }
                break;
        }
    }

    public static void ShowTrophyAtEndgame(string s)
    {
        // Names are kept unique, so repeated calls queue a trophy only once.
        if (!trophiesToDisplay.Contains(s))
        {
            trophiesToDisplay.Add(s);
        }
    }

    public static void UnShowTrophyAtEndgame(string s)
    {
        // List.Remove drops only the first match, so this loops until none remain.
        while (trophiesToDisplay.Contains(s))
            trophiesToDisplay.Remove(s);
    }

    public static bool AbleToOfferEndgame()
    {
        return gameHasBeenScored;
    }

    public static string GenerateGrade()
    {
        return "B+";
    }

    public void EndTheGame()
    {
        // The day is advanced before the leaderboard entry, so the recorded day is the one after
        // the day being played. The state change comes last, so Update runs the conclusion on a
        // later frame.
        grade = GenerateGrade();
        gameHasBeenScored = true;

        TimeManager.instance.IncrementDay();
        Leaderboards2.RecordScore(Profile.currentProfile, Profile.currentGraveyard, TimeManager.instance.day, Player.money, Difficulty.instance.difficulty);
        Debug.Log("Unlock Achievement!");
        state = EndgameManager.EndgameState.LOAD_CONCLUSION;
    }
}
