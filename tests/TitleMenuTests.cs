/*
 * Scripted xUnit tests of the title menu, driven through Host, which runs command strings such as
 * click, type, select, slide, frames and wait and reports the texts on screen. ToTitle starts the
 * host and presses Start, NewProfile types and ends a name, and WriteSave puts a graveyard save
 * for the profile Ann straight on disk so the menu has something to list. Steps end with "frames"
 * or "wait" so the GUI has run before the next assertion reads it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleMenuTests
{
	static void ToTitle()
	{
		Host.Start();
		Host.Do("click Start", "frames 2");
	}

	static void NewProfile(string name)
	{
		// The doubled backslash puts a backslash and an n, not a newline, into the command; the
		// screens that follow in the tests show it ends the entry.
		Host.Do("type " + name + "\\n", "frames 2");
	}

	/// <summary>
	/// Always writes under the profile Ann. The reputation goes through the invariant culture so
	/// 0.25f is written as "0.25" whatever the locale.
	/// </summary>
	static void WriteSave(string graveyard, int money, int diff, int day, float rep)
	{
		Directory.CreateDirectory(Host.DataPrefix + "/profiles/Ann");
		File.WriteAllText(Host.DataPrefix + "/profiles/Ann/" + graveyard + ".xml",
			"<gamestate>\n<player money=\"" + money + "\" lithodes=\"0\"/>\n<difficulty index=\"" + diff + "\"/>\n"
			+ "<day>" + day + "</day>\n<reputation>" + rep.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</reputation></gamestate>");
	}

	[Fact]
	public void StartScreenLogsMissingSplashesAndStartOpensTheTitleMenu()
	{
		// Console output is captured only around Start and restored in finally, so a throwing
		// Start still leaves the real console in place.
		StringWriter output = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(output);
		try { Host.Start(); Host.Do("frames 2"); }
		finally { Console.SetOut(old); }
		Assert.Contains("Doesn't exist: " + Application.dataPath + "/Splash/0.jpg", output.ToString());
		Assert.True(Host.Shows("Start"));
		Host.Do("click Start", "frames 2");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Host.Shows("Enter a Name for your profile"));
	}

	[Fact]
	public void ProfilesAreCreatedChosenRefusedTwiceAndDeletedAfterConfirming()
	{
		ToTitle();
		// Before any profile exists, the name prompt offers no Cancel.
		Assert.DoesNotContain("Cancel", Host.Texts());
		NewProfile("Bob");
		Assert.True(Directory.Exists(Host.DataPrefix + "/profiles/Bob"));
		Assert.True(Host.Shows("Enter a Name for your graveyard"));
		Host.Do("click Cancel", "frames 1", "click New", "frames 1");
		// Typing Bob again is refused because his profile directory already exists.
		Host.Do("type Bob", "click Ok", "frames 1");
		Assert.True(Host.Shows("A profile with the name \"Bob\" already exists."));
		Host.Do("click OK", "frames 1", "click Cancel", "frames 1");
		Assert.True(Host.Shows("Choose a Profile"));
		Host.Do("click OK", "frames 1");
		Assert.True(Host.Shows("Enter a Name for your graveyard"));
		Assert.Equal("Bob", Profile.currentProfile);
		Host.Do("click Cancel", "frames 1", "click DeleteButton", "frames 1");
		Assert.True(Host.Shows("Really delete Bob's profile?"));
		// Confirming removes the directory; with no profile left, the menu asks for a new name
		// again.
		Host.Do("click Ok", "frames 1");
		Assert.False(Directory.Exists(Host.DataPrefix + "/profiles/Bob"));
		Assert.True(Host.Shows("Enter a Name for your profile"));
	}

	[Fact]
	public void ANewGraveyardCopiesTheMapAndStartsTheOpeningCutscene()
	{
		ToTitle();
		NewProfile("Ann");
		Host.Do("type Hill\\n", "frames 1");
		Assert.True(Host.Shows("Select a Difficulty"));
		// Hard is difficulty index 2, kept for the load screen and then in the game; 4.5 seconds
		// lets it move on to level 3, where the player has 1000 money.
		Host.Do("select Hard", "click Ok", "frames 1");
		Assert.True(File.Exists(Profile.saveDirectoryPrefix + "Hill.xml"));
		Assert.Equal("Hill", Profile.currentGraveyard);
		Assert.Equal(2, Difficulty.loadScreenDifficulty);
		Host.Do("wait 4.5");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, Difficulty.instance.difficulty);
		Assert.Equal(1000, Player.money);
	}

	[Fact]
	public void ChoosingAGraveyardShowsItsSaveAndDeletingTheSelectedOneResetsTheSelection()
	{
		Host.Start();
		WriteSave("Alpha", 2000, 0, 3, 0.25f);
		WriteSave("Beta", 1234567, 2, 9, 0.5f);
		// Beta's save should show money 1234567 as "$1,234,567", reputation 0.5 as "50%" and index
		// 2 as "Hard".
		Host.Do("click Start", "frames 1", "click OK", "frames 1", "select Beta", "frames 1");
		foreach (string text in new string[] { "Beta", "9", "$1,234,567", "50%", "Hard" })
			Assert.Contains(text, Host.Texts());
		// "#2" clicks the second DeleteButton, Beta's row; once Beta is gone Alpha is shown, its
		// 2000 shortened to "$2K".
		Host.Do("click DeleteButton #2", "frames 1");
		Assert.True(Host.Shows("Really delete Beta?"));
		Host.Do("click Ok", "frames 1");
		Assert.False(File.Exists(Profile.saveDirectoryPrefix + "Beta.xml"));
		Assert.Contains("Alpha", Host.Texts());
		Assert.Contains("$2K", Host.Texts());
		Host.Do("click Back", "frames 1");
		Assert.True(Host.Shows("Choose a Profile"));
	}

	[Fact]
	public void LeaderboardsSortByDaysOrCashAndKeepTheBest()
	{
		Host.Start();
		Directory.CreateDirectory(Host.DataPrefix);
		string rows = "";
		// Rows P1 to P12 get days 19 down to 8 and cash 100 up to 1200. Sorted by days, P12 with 8
		// leads and only ten rows stay, so P1 and P2 (19 and 18 days) drop out; sorted by cash,
		// P12's 1200 leads.
		for (int i = 1; i <= 12; i++)
			rows += "<report playerName=\"P" + i + "\" graveyardName=\"G\" days=\"" + (20 - i) + "\" cash=\"" + (i * 100) + "\" difficulty=\"0\"/>";
		File.WriteAllText(Host.DataPrefix + "/endgameRecords.xml", "<leaderboards>" + rows + "</leaderboards>");
		Host.Do("click Start", "frames 1");
		NewProfile("Ann");
		Host.Do("click Cancel", "frames 1", "click View Leaderboards", "frames 1");
		Assert.True(Host.Shows("Local Leaderboards"));
		Assert.Equal("P12, G", GUIRecorder.Last.First(c => c.style == "leaderboardStyle" && c.text.StartsWith("P")).text);
		Assert.DoesNotContain("P2, G", Host.Texts());
		Host.Do("click Sort By Cash", "frames 1");
		Assert.Equal("$1200", GUIRecorder.Last.First(c => c.text.StartsWith("$")).text);
		Assert.Equal(10, GUIRecorder.Last.Count(c => c.text.StartsWith("Won in")));
	}

	[Fact]
	public void CreditsAndOptionsShowAndSetTheirValues()
	{
		ToTitle();
		NewProfile("Ann");
		Host.Do("click Cancel", "frames 1", "click View Credits", "frames 1");
		Assert.Contains(File.ReadAllText(Application.dataPath + "/credits.txt"), Host.Texts());
		Host.Do("click Back", "frames 1", "click Options", "frames 1");
		// The slider sets the listener volume to 0.25 and Mute pauses the listener.
		Host.Do("slide 0.25", "click Mute", "frames 1");
		Assert.Equal(0.25f, AudioListener.volume);
		Assert.True(AudioListener.pause);
		Host.Do("select Best", "frames 1");
		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("QualityLevel"));
		int width = Screen.width;
		// A new resolution is applied at once and must be confirmed; left unanswered for 16
		// seconds, the width goes back to what it was.
		Host.Do("select 1920x1080", "frames 1");
		Assert.Equal(1920, Screen.width);
		Assert.True(Host.Shows("Use selected resolution?"));
		Host.Do("wait 16");
		Assert.Equal(width, Screen.width);
		Host.Do("click Back", "frames 1");
		Assert.True(Host.Shows("Choose a Profile"));
	}

	[Fact]
	public void QuitToDesktopEndsTheHost()
	{
		ToTitle();
		Host.Do("click Quit to Desktop");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void NamesKeepLettersDigitsAndSpacesAndAreCut()
	{
		ToTitle();
		// "!", "/", "." and "?" are dropped, leaving "Alce 2"; of 30 more x's only 14 fit, so a
		// name stops at 20 characters.
		Host.Do("type Al", "type !", "type c/e. 2", "type ?", "frames 1");
		Assert.Contains("Alce 2", Host.Texts());
		Host.Do("type " + new string('x', 30), "frames 1");
		Assert.Contains("Alce 2" + new string('x', 14), Host.Texts());
	}

	[Fact]
	public void GraveyardCashIsShortenedOnWholeThousands()
	{
		// Only whole thousands are shortened with K; 1500 keeps its comma, and 0.4 prints as 0.
		Assert.Equal("0", GraveyardGUI.Cash(0.4f));
		Assert.Equal("12K", GraveyardGUI.Cash(12000));
		Assert.Equal("1,500", GraveyardGUI.Cash(1500));
	}
}
