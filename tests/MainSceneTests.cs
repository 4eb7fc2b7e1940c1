/*
 * Drives the main scene through the Host helpers. Each test starts a new graveyard with
 * Host.NewGame, feeds input commands through Host.Do, then checks game statics, scene objects and
 * the texts drawn in the last GUI frame. The private helpers look up grid squares, read save files
 * and reach nonpublic fields by reflection. Host.Start restores every static before each game and
 * the assembly turns off test parallelization, so tests run one at a time and do not see each
 * other's state. Many steps depend on order: a wait must come before a car exists, and frames must
 * pass before a click's result is drawn.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Xunit;

// Scene 3 as the host builds it: the graveyard, the clock, the day's end, save and load, the in-game menus and the cheats.
public class MainSceneTests
{
	static SquareItemType ItemType(string name)
	{
		return Grid.GetSquareItemTypeFromName(name);
	}

	static Square At(int x, int y)
	{
		return Grid.GetSquare(new IntVector2(x, y));
	}

	/// <summary>
	/// The file name is appended to the prefix as is, so a nested name such as "Save
	/// Screenshots/Yard.png" is built the same way.
	/// </summary>
	static string Saved(string file)
	{
		return File.ReadAllText(Profile.saveDirectoryPrefix + file);
	}

	/// <summary>
	/// GetField with these flags finds only nonpublic instance fields declared on the runtime type
	/// itself; if the name is wrong it returns null and GetValue throws, which fails the test at
	/// this point.
	/// </summary>
	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	static void SetField(object o, string name, object value)
	{
		o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
	}

	/// <summary>
	/// First throws when no object of the type exists, so a missing scene object fails the test
	/// here rather than later.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).First();
	}

	/// <summary>
	/// The exact key sequence that turns on Player.cheatsEnabled; the last test shows that any
	/// other order or an extra key does not.
	/// </summary>
	static void Cheats()
	{
		Host.Do("key Equals", "key Equals", "key Minus", "key Alpha0");
	}

	/// <summary>
	/// Sixteen seconds covers the eleven or so that the clock test needs before the first job car
	/// exists; the car's job is then opened from tile (12, 0) and accepted.
	/// </summary>
	static void AcceptFirstJob()
	{
		Host.Do("wait 16", "tile 12 0", "wait 3", "click Accept", "frames 2");
	}

	/// <summary>
	/// An IEvent that ignores the id and just counts its Trigger calls, so a test can check how
	/// often a time event fired.
	/// </summary>
	class Counter : IEvent
	{
		public int count;
		public void Trigger(int id) { count++; }
	}

	[Fact]
	public void TheGraveyardLoadsWithItsJobListAndSquareTooltips()
	{
		Host.NewGame(false);
		// Square (0, 14) is the front step; the "tile 0 14" command used elsewhere taps it to
		// bring up the sleep prompt.
		Assert.Equal("Front Step", At(0, 14).type.FullName);
		Assert.Equal("Headstone Box", At(0, 4).item.type.FullName);
		Assert.Contains("Tree", At(5, 6).item.type.FullName);
		AcceptFirstJob();
		Job job = JobManager.instance.jobQueue.Single();
		foreach (string text in new string[] { job.name, "$60 - $150", "Days Left: 2" })
			Assert.True(Host.Shows(text), text);
		// Projects square (5, 5) to screen pixels so the "mouse" command hovers it; the tooltip
		// gives the square type and its coordinates.
		Vector3 p = Camera.main.WorldToScreenPoint(At(5, 5).transform.position);
		Host.Do("click Start Editing", "frames 1", "mouse " + (int)p.x + " " + (int)p.y, "frames 2");
		Assert.True(Host.Shows("Grass: (5, 5)"));
	}

	[Fact]
	public void TheClockRunsFastWhileIdleAndTheFirstJobCarComesAtEight()
	{
		Host.NewGame(false);
		Host.Do("wait 5");
		// TimeOfDay counts seconds since midnight, so dividing by 3600 gives hours; 7.5 is half
		// past seven after only five real seconds, and no car exists yet.
		Assert.InRange(TimeManager.TimeOfDay / 3600, 7.45f, 7.55f);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(CarController)));
		Host.Do("wait 6");
		CarController car = Find<CarController>();
		Assert.Equal("Old Banger(Clone)", car.name);
		Assert.True(JobScheduler.roadInUse);
		// The leading space is part of the label, and Shows matches whole texts exactly.
		Assert.True(Host.Shows(" Time: 8"));
		float before = TimeManager.TimeOfDay;
		Host.Do("wait 1");
		// Once the car has come, one real second moves the clock 120 game seconds, which is two
		// game minutes.
		Assert.Equal(120, TimeManager.TimeOfDay - before, 0);
	}

	[Fact]
	public void SleepingEndsTheDayThroughTheDayEndScreenIntoAnAutosavedDayTwo()
	{
		Host.NewGame(false);
		Host.Do("tile 0 14", "wait 6");
		Assert.True(Host.Shows("Go to bed and end the day?"));
		Host.Do("click Go to Sleep", "wait 6");
		// The default deposit on a $2,500 balance is $625, a quarter; 2,500 − 625 = 1,875 is the
		// cash checked after the new day.
		Assert.True(Host.Shows("Mr Jones Has: $2,500"));
		Host.Do("click Deposit $625", "wait 4");
		Assert.True(Host.Shows("Cash Saved For Box of Chocolates"));
		Host.Do("click buyButton", "wait 4", "click Start Next Day", "frames 1");
		Assert.StartsWith("Chocolates!", ((GUIText)GameObject.Find("Subtitles").GetComponent(typeof(GUIText))).text);
		Host.Do("wait 10");
		Assert.Equal(2, TimeManager.instance.day);
		Assert.Equal(1875, Player.money);
		Assert.True(Host.Shows("$1,875"));
		// The new day autosaves: the day number, the first gift as currentReward 1, and a
		// screenshot saved beside the file.
		Assert.Contains("<day>2</day>", Saved("Yard.xml"));
		Assert.Contains("currentReward=\"1\"", Saved("Yard.xml"));
		Assert.True(File.Exists(Profile.saveDirectoryPrefix + "Save Screenshots/Yard.png"));
	}

	[Fact]
	public void QuittingToTheMenuAndChoosingTheGraveyardReloadsItAsItWas()
	{
		Host.NewGame(false);
		AcceptFirstJob();
		string job = JobManager.instance.jobQueue[0].name;
		// Escape skips the day-end report after sleeping, so nothing is deposited and the autosave
		// keeps $2,500.
		Host.Do("tile 0 14", "wait 6", "click Go to Sleep", "wait 4", "key Escape", "wait 6");
		Host.Do("key Escape", "click Quit to Main Menu", "frames 1");
		Assert.True(Host.Shows("Are you sure you want to quit? You will lose today's progress."));
		Host.Do("click Quit", "frames 3", "click Start", "frames 2", "click OK", "frames 1", "select Yard", "frames 1");
		// The load screen draws the day, cash and reputation as separate texts, so each one must
		// appear as a whole entry.
		foreach (string text in new string[] { "Day:", "2", "Cash:", "$2,500", "Rep:", "0%" })
			Assert.Contains(text, Host.Texts());
		Host.Do("click Ok", "frames 5");
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(Host.Shows(job));
		Assert.True(Host.Shows("Due Tomorrow"));
		// Saving straight after the load must write the same text as the autosave, which proves
		// the load restored every saved value.
		SaveLoad.SaveGraveyard("Again.xml");
		Assert.Equal(Saved("Yard.xml"), Saved("Again.xml"));
	}

	[Fact]
	public void EscapeMenuOptionsMapHelpAndPauseDoWhatTheySay()
	{
		Host.NewGame(false);
		Host.Do("key Escape");
		Assert.True(Host.Shows("Game Menu"));
		Assert.True(TimeManager.Paused);
		// The options slider sets AudioListener.volume, so 0.5 here must show up as a volume of
		// 0.5.
		Host.Do("click Options", "frames 1", "slide 0.5 #2", "click Back", "frames 1");
		Assert.Equal(0.5f, AudioListener.volume);
		Host.Do("click Return to Game", "frames 1");
		Assert.False(Host.Shows("Game Menu"));
		Assert.False(TimeManager.Paused);

		Host.Do("click Map", "frames 12");
		foreach (string text in new string[] { "Population: 0", "Fog 0", "Map Hand" })
			Assert.True(Host.Shows(text), text);
		Host.Do("click Save Image to Pictures Folder", "frames 1");
		Assert.True(Host.Shows("   Saved Image!"));
		// Host.Start gives every game a fresh HOME, so exactly one matching image means this click
		// wrote it.
		Assert.Single(Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "Yard *.png"));
		Host.Do("click Close Map", "frames 12");
		Assert.True(Host.Shows("Map"));
		Assert.False(Host.Shows("Fog 0"));

		// Wanting tutorials, having finished the main ones and a first prompt time of 600 together
		// make the help prompt show within the next 3 seconds.
		SetField(Tutorials.instance, "playerWantsTutorials", true);
		Tutorials.instance.mainTutorialsDone = true;
		Find<HelpScreen>().promptTimes[0] = 600;
		Host.Do("wait 3");
		Assert.True(Host.Shows("Would you like help with the next step?"));
		Host.Do("click tutorialx", "frames 1");
		Assert.False(Host.Shows("Would you like help with the next step?"));

		Host.Do("click helporb", "frames 20");
		Assert.True(Host.Shows("Help: Getting Jobs"));
		Host.Do("click help_next", "frames 1");
		Assert.True(Host.Shows("Help: Digging Graves"));
		Host.Do("click help_return", "frames 30");
		Assert.False(Host.Shows("Help: Digging Graves"));

		// P toggles Time.timeScale between 0 and 1.
		Host.Do("key P");
		Assert.Equal(0, Time.timeScale);
		Host.Do("key P");
		Assert.Equal(1, Time.timeScale);

		Host.Do("key Escape", "click Quit to Main Menu", "click Quit", "frames 2");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void CheatsGiveMoneyLithodesReputationTheSaveMenuTheGridEditorAndTheTimeWindow()
	{
		Host.NewGame(false);
		// Before the cheat code is typed K does nothing, so the money stays at $2,500.
		Host.Do("key K");
		Assert.Equal(2500, Player.money);
		Cheats();
		Host.Do("key K", "key L", "key J", "key Y");
		// Together the four keys add 1,010,010 cash, leave 100 lithodes and raise reputation.
		Assert.Equal(2500 + 10000 + 10 + 1000000, Player.money);
		Assert.Equal(100, Player.lithodes);
		Assert.True(JobManager.instance.reputation > 0);

		// "Save as Map" writes Map.xml without a gamestate element; "Save as Save" overwrites the
		// same file with one.
		Host.Do("key O", "click Save as Map", "frames 1");
		Assert.DoesNotContain("<gamestate>", Saved("Map.xml"));
		Host.Do("click Save as Save", "frames 1");
		Assert.Contains("<gamestate>", Saved("Map.xml"));
		Host.Do("click Close", "frames 1");

		Host.Do("click Start Editing", "frames 1", "click Rect Mode", "select Rocks", "frames 1", "tile 2 2", "tile 4 3");
		// Rect Mode fills between the clicked corners (2, 2) and (4, 3): x 2 to 4 is three columns
		// and y 2 to 3 is two rows, so 3 × 2 = 6 Rocks squares.
		Assert.Equal(6, Enumerable.Range(2, 3).Sum(x => Enumerable.Range(2, 2).Count(y => At(x, y).type.FullName == "Rocks")));
		Host.Do("select Bench", "frames 1", "click Rect Mode", "tile 9 9", "click Stop Editing", "frames 1");
		Assert.Equal("Bench", At(9, 9).item.type.FullName);
		// An index of −1 is clicked straight through ClickSquare, and the bench already at (9, 9)
		// must stay in place.
		GridEditor.squareItemIndex = -1;
		GridEditor.ClickSquare(new IntVector2(9, 9));
		Assert.Equal("Bench", At(9, 9).item.type.FullName);

		// Map.xml was saved before the edits, so loading it clears the rocks and the bench again.
		Host.Do("key O", "click Load", "wait 6", "key Escape", "wait 6");
		Assert.Equal("Grass", At(2, 2).type.FullName);
		Assert.True(At(9, 9).item == null);

		Assert.True(Host.Shows("Day: 1"));
		// 43,200 seconds is 12 × 3600, so the time window moves the clock to noon.
		Host.Do("slide 43200", "frames 1");
		Assert.Equal(12, (int)(TimeManager.TimeOfDay / 3600));
		Host.Do("click Pause", "frames 1");
		Assert.True(TimeManager.Paused);
	}

	[Fact]
	public void SaveAndLoadRoundTripEveryPart()
	{
		Host.NewGame(false);
		// Every saved part gets a value here that differs from a new game's, so the comparison
		// below covers every one of them.
		Grid.ReplaceSquare(new IntVector2(2, 2), Grid.GetSquareTypeFromName("Rocks"));
		At(3, 3).tileType = TileType.CobblePath;
		Grid.PlaceItem(new IntVector2(4, 4), ItemType("Bench")).transform.rotation = Quaternion.Euler(0, 90, 0);
		Grave grave = Grave.Create(new Rect(6, 3, 1, 2));
		grave.Dig();
		grave.SetHeadstone(Grid.PlaceItem(new IntVector2(6, 5), ItemType("Poor Cross")));
		Job engraved = JobManager.GenerateSpecificJob(1, new SquareItemType[] { ItemType("Daisies") }, new SquareItemType[] { ItemType("Bench") });
		engraved.state = JobState.Accepted;
		JobManager.instance.jobQueue.Add(engraved);
		grave.AssignJob(engraved);
		Job waiting = JobManager.GenerateSpecificJob(0, new SquareItemType[0], new SquareItemType[0]);
		waiting.state = JobState.Accepted;
		waiting.daysLeft = 1;
		JobManager.instance.jobQueue.Add(waiting);
		Player.money = 4321;
		Player.lithodes = 17;
		Player.SetHolding(ItemType("Lamp Post").CreateInstance(Vector3.zero, Quaternion.identity));
		typeof(EndgameManager).GetField("gameHasBeenScored", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		JobManager.GetBossJob(1).daysLeft = 3;
		Tutorials.usedAxe = true;
		Difficulty.instance.difficulty = 1;
		TimeManager.instance.day = 6;
		JobManager.InstantSetRep(0.3f);
		Tutorials.instance.tips[2].complete = true;
		Find<ProgressRewardManager>().progressRewards[0].SetStatus(PrizeStatus.AVAILABLE);
		Stock.stock[ItemType("Roses")].owned = 9;
		Stock.stock[ItemType("Roses")].available = 4;
		DayEndScreen dayEnd = Find<DayEndScreen>();
		dayEnd.thermoCash = 150;
		SetField(dayEnd, "currentReward", 1);
		SetField(dayEnd, "giftlessDays", 3);
		SaveLoad.SaveGraveyard("Yard.xml");
		string before = Saved("Yard.xml");

		// The reload and the second save run under a culture that writes decimal commas; an
		// identical file shows that numbers are written and read the same way whatever the
		// culture.
		Host.WithCommaCulture(() => {
			Application.LoadLevel(3);
			Host.Do("frames 3");
			SaveLoad.SaveGraveyard("Again.xml");
		});
		Assert.Equal(before, Saved("Again.xml"));
		Assert.Equal("Rocks", At(2, 2).type.FullName);
		Assert.Equal(TileType.CobblePath, At(3, 3).tileType);
		// Euler(0, 90, 0) must come back within one degree after the reload.
		Assert.Equal(90, At(4, 4).item.transform.eulerAngles.y, 1);
		Assert.Equal(6, TimeManager.instance.day);
		Assert.Equal(4321, Player.money);
		Assert.Equal("Lamp Post", Player.holding.type.FullName);
		Assert.Equal(2, JobManager.instance.jobQueue.Count);
		// The first job comes back Assigned and points at the very Grave object found at (6, 3).
		Assert.Same(At(6, 3).grave, JobManager.instance.jobQueue[0].grave);
		Assert.Equal(JobState.Assigned, JobManager.instance.jobQueue[0].state);
		Assert.Equal(150, Find<DayEndScreen>().thermoCash);
	}

	[Fact]
	public void GridLoadsSavedTypesTileTypesAndItems()
	{
		Host.NewGame(false);
		Grid.PlaceItem(new IntVector2(4, 4), ItemType("Bench"));
		// The squares cover a type with a tile type and a rotated item, a Grass square with no
		// item over the bench at (4, 4), a flower box on a cobble path, an unknown square type and
		// an unknown item.
		string xml = "<squares>"
			+ "<square type=\"Rocks\" tileType=\"DirtPath\"><location xpos=\"1\" ypos=\"1\"/>"
			+ "<squareitem type=\"Oak Tree\" rw=\"0.70710677\" rx=\"0\" ry=\"0.70710677\" rz=\"0\"/></square>"
			+ "<square type=\"Grass\"><location xpos=\"4\" ypos=\"4\"/></square>"
			+ "<square type=\"Grass\" tileType=\"CobblePath\"><location xpos=\"5\" ypos=\"5\"/>"
			+ "<squareitem type=\"Flower Box\" rw=\"1\" rx=\"0\" ry=\"0\" rz=\"0\"/></square>"
			+ "<square type=\"Lava\"><location xpos=\"6\" ypos=\"6\"/></square>"
			+ "<square type=\"Grass\"><location xpos=\"7\" ypos=\"7\"/><squareitem type=\"Unicorn\" rw=\"1\" rx=\"0\" ry=\"0\" rz=\"0\"/></square>"
			+ "</squares>";
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		Grid.LoadFromXml(XmlReader.Create(new StringReader(xml), settings));
		Host.Do("frames 1");
		Assert.Equal("Rocks", At(1, 1).type.FullName);
		Assert.Equal(TileType.DirtPath, At(1, 1).tileType);
		Assert.Equal("Oak Tree", At(1, 1).item.type.FullName);
		// rw and ry of 0.70710677 (the cosine and sine of 45°) make a quaternion turning 90° about
		// y.
		Assert.Equal(90, At(1, 1).item.transform.eulerAngles.y, 1);
		// A saved square with no squareitem removes the bench placed at (4, 4) before the load.
		Assert.True(At(4, 4).item == null);
		Assert.Equal(TileType.CobblePath, At(5, 5).tileType);
		// The unknown type "Lava" leaves the square on a Grass tile, and the unknown "Unicorn"
		// item at (7, 7) is never placed.
		Assert.Equal(TileType.Grass, At(6, 6).tileType);
		Assert.True(At(7, 7).item == null);
		// The flower box becomes the only flower depot, so the closest "flowers" square from (9,
		// 2) is (5, 5).
		Assert.Equal(new IntVector2(5, 5), Grid.flowerDepotList.Single());
		Assert.Empty(Grid.headstoneDepotList);
		Assert.Equal(new IntVector2(5, 5), Grid.FindClosestAccessible("flowers", new IntVector2(9, 2)));
		// With 2-unit squares, world x 4.9 and z 5.1 map to grid (2, 3), so the world z gives the
		// grid y.
		Grid.squareSize = new Vector2(2, 2);
		Assert.Equal(new IntVector2(2, 3), Grid.WorldToGridPosition(new Vector3(4.9f, 0, 5.1f)));
	}

	[Fact]
	public void IncrementingTheDayCountsJobsDownSendsDueOnesToFuneralsAndRefreshesStock()
	{
		Host.NewGame(false);
		// The first day's stock holds these four guaranteed units (two crosses, a bench, daisies)
		// plus 12 more, so 16 in all; a new day restocks to 12.
		SquareItemType[] guaranteed = { ItemType("Poor Cross"), ItemType("Poor Cross"), ItemType("Bench"), ItemType("Daisies") };
		foreach (SquareItemType t in guaranteed.Distinct())
			Assert.True(Stock.stock[t].available >= guaranteed.Count(g => g == t));
		Assert.Equal(12 + guaranteed.Length, Stock.stock.Values.Sum(c => c.available));
		Job due = JobManager.GenerateSpecificJob(0, new SquareItemType[0], new SquareItemType[0]);
		Job later = JobManager.GenerateSpecificJob(0, new SquareItemType[0], new SquareItemType[0]);
		// A job with 0 days left leaves the queue at the next day and rides a car to its funeral,
		// while the other job counts down to 1.
		due.daysLeft = 0;
		JobManager.instance.jobQueue.Add(due);
		JobManager.instance.jobQueue.Add(later);
		Host.Do("wait 1");
		TimeManager.instance.IncrementDay();
		Assert.Equal(2, TimeManager.instance.day);
		// A new day restarts the clock at 7:00.
		Assert.Equal(TimeManager.ConvertTime(7), TimeManager.TimeOfDay);
		Assert.Same(later, JobManager.instance.jobQueue.Single());
		Assert.Equal(1, later.daysLeft);
		Assert.Same(due, Find<CarController>().job);
		Assert.Equal(12, Stock.stock.Values.Sum(c => c.available));
		Assert.Contains("<day>2</day>", Saved("Yard.xml"));
	}

	[Fact]
	public void DepositsAreCappedAtHalfAndGiftsAreBoughtUntilALockedOneReimbursesTheRest()
	{
		Host.NewGame(false);
		Host.Do("tile 0 14", "wait 6", "click Go to Sleep", "wait 6");
		// The slider is capped at half the cash: 0.9 still gives $1,250 of $2,500, and −1 gives
		// $0.
		Host.Do("slide 0.9 #2", "frames 1");
		Assert.True(Host.Shows("Deposit $1,250"));
		Host.Do("slide -1 #2", "frames 1");
		Assert.True(Host.Shows("Deposit $0"));
		Host.Do("slide 0.5 #2", "click Deposit $1,250", "wait 5", "click buyButton", "wait 5");
		Assert.True(Host.Shows("Cash Saved For Silk Scarf"));
		Assert.Equal(1250, Player.money);
		// Once the next gift is locked behind land, currentReward stops at 2, the thermometer
		// empties, and between $440 and $450 of the deposit comes back.
		Host.Do("click buyButton", "wait 1");
		Assert.True(Host.Shows("Next Gift Locked!"));
		Assert.True(Host.Shows("Buy more land"));
		DayEndScreen dayEnd = Find<DayEndScreen>();
		Assert.Equal(2, Field(dayEnd, "currentReward"));
		Assert.Equal(0, dayEnd.thermoCash);
		Assert.InRange(Player.money, 1250 + 440, 1250 + 450);
	}

	[Fact]
	public void TimeEventsFireOnceInTheirWindowEachDay()
	{
		Host.NewGame(false);
		Counter soon = new Counter(), beforeDawn = new Counter(), removed = new Counter();
		// RegisterEvent takes an hour and an id: 7.1 falls just after the day's 7:00 start, 6
		// comes before it, and the event registered under id 2 is removed again.
		TimeManager.RegisterEvent(7.1f, 1, soon);
		TimeManager.RegisterEvent(6, 1, beforeDawn);
		TimeManager.RegisterEvent(7.05f, 2, removed);
		TimeManager.DeregisterEvent(removed, 2);
		// While paused the clock does not reach 7.1, so nothing fires during these two seconds.
		TimeManager.Pause();
		Host.Do("wait 2");
		Assert.Equal(0, soon.count);
		TimeManager.UnPause();
		Host.Do("wait 2");
		Assert.Equal(1, soon.count);
		// One more second passes the window again without a second call; only the next day fires
		// it once more.
		Host.Do("wait 1");
		Assert.Equal(1, soon.count);
		TimeManager.instance.IncrementDay();
		Host.Do("wait 2");
		Assert.Equal(2, soon.count);
		// A day starts at 7:00, so the 6:00 event never comes.
		Assert.Equal(0, beforeDawn.count);
		Assert.Equal(0, removed.count);
	}

	[Fact]
	public void TheCheatCodeMustBeTypedWholeAndInOrder()
	{
		Host.NewGame(false);
		// The right keys in the wrong order, or with L typed in the middle, do not enable cheats.
		Host.Do("key Equals", "key Minus", "key Equals", "key Alpha0");
		Assert.False(Player.cheatsEnabled);
		Host.Do("key Equals", "key Equals", "key Minus", "key L", "key Alpha0");
		Assert.False(Player.cheatsEnabled);
		Cheats();
		Assert.True(Player.cheatsEnabled);
	}
}
