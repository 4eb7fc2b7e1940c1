/*
 * Drives the game through scripted Host.Do commands (clicks, tile taps, frame and time waits) and
 * asserts on the Tutorials singleton, the GUI calls recorded in GUIRecorder.Last, scene objects
 * and save files. Each test starts its own session with Host.NewGame or Host.Start. The helpers
 * poll for spawned objects or replay the menu clicks that load a saved graveyard.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static bool Indicating()
	{
		// True when the last recorded GUI pass drew any control styled ScreenspaceIndicator.
		return GUIRecorder.Last.Any(c => c.style == "ScreenspaceIndicator");
	}

	static void WaitFor(string name)
	{
		// Polls at most 40 times at 10 frames each, so at most 400 frames. It returns quietly on
		// timeout, so callers must assert on their own.
		for (int i = 0; i < 40 && !GameObject.Find(name); i++) Host.Do("frames 10");
	}

	static void LoadGraveyard()
	{
		// "OK" and "Ok" are clicked as separate labels.
		Host.Do("click Start", "frames 2", "click OK", "frames 2", "click Ok", "frames 10");
	}

	[Fact]
	public void FirstTimePlayingWalksTheFirstStagesOnTheirActionsAndCanBeQuit()
	{
		Host.NewGame(true);
		Tutorials t = Tutorials.instance;
		Assert.Equal(0, t.stage);
		// Stage names mark paragraph breaks with "__", which the shown text renders as two
		// newlines.
		Assert.True(Host.Shows(t.stages[0].name.Replace("__", "\n\n")));
		Host.Do("click Okay", "frames 2");
		Assert.Equal(1, t.stage);
		Assert.True(Indicating());
		Host.Do("click Hand", "frames 1");
		Assert.Null(Tools.instance.current);
		// Asking for the stump tip during stage 1 reports false.
		Assert.False(Tutorials.ShowTip("stump"));
		Host.Do("click Walk", "tile 6 4", "wait 3");
		Assert.Equal(2, t.stage);
		Assert.True(Host.Shows(t.stages[2].name));
		Assert.False(Indicating());
		Host.Do("click Okay");
		WaitFor("Grieving Family(Clone)");
		Host.Do("tile 12 0", "wait 4");
		Assert.Equal(4, t.stage);
		Assert.True(Host.Shows(t.stages[4].name));
		Host.Do("click Okay", "frames 2");
		// At this stage only Accept is offered; no Decline button is drawn.
		Assert.DoesNotContain(GUIRecorder.Last, c => c.kind == "button" && c.text == "Decline");
		Host.Do("click Accept", "frames 2");
		Assert.Equal(6, t.stage);

		Host.Do("click tutorialx", "frames 1");
		Assert.True(Host.Shows("Do you want to quit the tutorial?"));
		Host.Do("click No", "frames 3");
		Assert.True(Host.Shows(t.stages[6].name));
		Host.Do("click tutorialx", "frames 1", "click Yes", "frames 2");
		// Confirming the quit clears PlayerWantsTutorials and hides the current stage text.
		Assert.False(Tutorials.PlayerWantsTutorials);
		Assert.False(Host.Shows(t.stages[6].name));
		Host.Do("click Hand", "frames 1");
		Assert.Equal("Hand", Tools.instance.current.name);
	}

	[Fact]
	public void ToolsStockAndSpecialSquaresFollowTheStage()
	{
		Host.NewGame(true);
		Tutorials t = Tutorials.instance;
		// A stage of -1 blocks even Walk and special squares.
		t.stage = -1;
		Assert.False(Tutorials.AllowedToPickTool("Walk"));
		Assert.False(Tutorials.SpecialSquareAllowed());

		t.stage = t.pickShovelIndex;
		Assert.True(Tutorials.AllowedToPickTool("Walk"));
		Assert.True(Tutorials.AllowedToPickTool("Shovel"));
		Assert.False(Tutorials.AllowedToPickTool("Hand"));
		Assert.False(Tutorials.SpecialSquareAllowed());
		Assert.False(Tutorials.AllowedToAccessStock(StockCategory.Headstone));

		t.stage = t.goToGraveDepotIndex;
		Assert.True(Tutorials.SpecialSquareAllowed());
		Assert.False(Tutorials.AllowedToAccessStock(StockCategory.Structure));
		// A refused Structure request leaves the stage unchanged.
		Assert.Equal(t.goToGraveDepotIndex, t.stage);
		Assert.True(Tutorials.AllowedToAccessStock(StockCategory.Headstone));
		// A granted Headstone request at goToGraveDepotIndex advances the stage by one. The same
		// request is then refused at the new stage.
		Assert.Equal(t.goToGraveDepotIndex + 1, t.stage);
		Assert.False(Tutorials.AllowedToAccessStock(StockCategory.Headstone));

		t.stage = t.firstNudgeSegment;
		Assert.True(Tutorials.AllowedToPickTool("Axe"));
		foreach (StockCategory c in new[] { StockCategory.Headstone, StockCategory.Structure, StockCategory.Flower })
			Assert.True(Tutorials.AllowedToAccessStock(c));
		// From firstNudgeSegment on, granting stock no longer moves the stage.
		Assert.Equal(t.firstNudgeSegment, t.stage);

		// A stage past the end of stages lifts the limits.
		t.stage = t.stages.Length + 1;
		Assert.True(Tutorials.AllowedToPickTool("Axe"));
		Assert.True(Tutorials.SpecialSquareAllowed());

		t.stage = t.pickShovelIndex;
		// mainTutorialsDone lifts the limits even at an early stage.
		t.mainTutorialsDone = true;
		Assert.True(Tutorials.AllowedToPickTool("Hand"));
		Assert.True(Tutorials.SpecialSquareAllowed());
		Assert.True(Tutorials.AllowedToAccessStock(StockCategory.Flower));
	}

	[Fact]
	public void TheClockStopsAtTheStagesTimeBlockOnlyWhileTheTutorialRuns()
	{
		Host.NewGame(true);
		Tutorials t = Tutorials.instance;
		Host.Do("click Okay", "wait 12");
		// ConvertTime maps the stage's maximumTime into TimeOfDay units. After 12 waits, the clock
		// should sit within 20 units below that block.
		float block = TimeManager.ConvertTime(t.stages[1].maximumTime);
		Assert.True(Tutorials.CanBlockTime());
		Assert.Equal(t.stages[1].maximumTime, Tutorials.CurrentTimeBlock());
		Assert.InRange(TimeManager.TimeOfDay, block - 20, block);

		t.stage = -1;
		Assert.False(Tutorials.CanBlockTime());
		t.stage = 1;
		t.mainTutorialsDone = true;
		Assert.False(Tutorials.CanBlockTime());
		// 9999 is what CurrentTimeBlock returns when no block applies. With it, the clock runs
		// past the old block.
		Assert.Equal(9999f, Tutorials.CurrentTimeBlock());
		Host.Do("wait 2");
		Assert.True(TimeManager.TimeOfDay > block);
	}

	[Fact]
	public void ATipShowsOnItsFirstEventOnlyAndStaysShownAfterSaveAndLoad()
	{
		Host.Start();
		string save = Host.DataPrefix + "/profiles/Ann/Yard.xml";
		Directory.CreateDirectory(System.IO.Path.GetDirectoryName(save));
		// Seeds the Ann profile's Yard save from SavedMap.xml with day 1 rewritten to day 2.
		File.WriteAllText(save, File.ReadAllText(Application.dataPath + "/SavedMap.xml").Replace("<day>1</day>", "<day>2</day>"));
		LoadGraveyard();
		// Unknown tip names report false.
		Assert.False(Tutorials.ShowTip("no such tip"));
		string stump = Tutorials.instance.tips.First(tip => tip.name == "stump").message;

		Host.Do("click Axe", "tile 5 6", "wait 8");
		Assert.Null(Grid.GetSquare(new IntVector2(5, 6)).item);
		Assert.True(Host.Shows(stump));
		Host.Do("click Okay", "frames 2");
		Assert.False(Host.Shows(stump));
		// Sleeping and skipping the night is what writes the save. After it, the stump tip must be
		// recorded as complete.
		Host.Do("tile 0 14", "wait 6", "click Go to Sleep", "wait 10", "click Skip (ESC)", "wait 3");
		Assert.Contains("<tutorialtip name=\"stump\" complete=\"true\" />", File.ReadAllText(save));

		Host.Do("click Menu", "frames 1", "click Quit to Main Menu", "frames 1", "click Quit", "frames 3");
		LoadGraveyard();
		Host.Do("click Axe", "tile 7 4", "wait 8");
		Assert.Null(Grid.GetSquare(new IntVector2(7, 4)).item);
		// After reloading, chopping a second stump shows no tip, because completion was loaded
		// from the save.
		Assert.False(Host.Shows(stump));
		Assert.False(Tutorials.instance.showingTip);
	}

	[Fact]
	public void MoneyShowsAnUpNumberAndEffectsGoAfterTheirTime()
	{
		Host.NewGame(false);
		Host.Do("click Path", "frames 1", "click Dirt Path", "tile 6 2", "frames 1");
		GameObject up = GameObject.Find("Up Number(Clone)");
		// Placing a dirt path spawns a floating "-$5" text.
		Assert.Equal("-$5", ((GUIText)up.GetComponent(typeof(GUIText))).text);
		Host.Do("frames 20");
		// Unity's == reports a destroyed object as null, so this checks that the number was
		// removed within 20 frames.
		Assert.True(up == null);

		Host.Do("click Flower", "frames 1", "tile 2 2");
		WaitFor("Flower Pop(Clone)");
		float start = Time.time;
		while (GameObject.Find("Flower Pop(Clone)") && Time.time < start + 5) Host.Do("frames 1");
		Assert.InRange(Time.time - start, 1.9f, 2.2f);
	}
}
