/*
 * Drives whole funerals through the game's own classes and the scripted Host, checking the
 * director's report, the pay, reputation, lithode shards and the save file. Each test starts with
 * Host.NewGame(false), builds graves with Dug, decorations with Put and paths with LayPath, then
 * gets a job onto a grave with Engrave. Tests that only check the report's sums skip the walking
 * and call Bury, which runs the job's arrival, burial and report steps in order. Tests of the full
 * ceremony instead advance game time in half-second steps through Until and TalkToTheDirector
 * until the hearse, the funeralgoers and the report's Okay button appear. Entries turns the report
 * into one string so a whole breakdown can be compared at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Funerals: the hearse and its director, the ceremony, the report, the pay, reputation and lithodes.
// The job on the scene's type 0 costs $60 - $150; on the host's difficulty a Poor Cross is worth $66, a liked item $6 more
// than its own worth (Daisies $17), a disliked one -$6, the space and the path $6 each, the magic urn $30.
public class FuneralTests
{
	/// <summary>
	/// The tile where the hearse's director appears: tests wait for an item to show up on it, click
	/// it to talk, and pass it to FuneralArrival and ValidSquares as the starting point.
	/// </summary>
	static readonly IntVector2 director = new IntVector2(14, 0);

	static SquareItemType Item(string name)
	{
		return Grid.GetSquareItemTypeFromName(name);
	}

	static void Put(string name, params int[] xy)
	{
		// xy holds x, y pairs, so Put("Daisies", 9, 4, 11, 4) places two Daisies, one at (9, 4)
		// and one at (11, 4).
		for (int i = 0; i < xy.Length; i += 2) Grid.PlaceItem(new IntVector2(xy[i], xy[i + 1]), Item(name));
	}

	static void LayPath(params int[] xy)
	{
		// With a grave dug at (10, 4), LayPath(10, 2, 10, 3) lays the two tiles straight below its
		// foot.
		for (int i = 0; i < xy.Length; i += 2) Grid.GetSquare(new IntVector2(xy[i], xy[i + 1])).tileType = TileType.DirtPath;
		// Runs once, after every tile of the run is already DirtPath.
		SaveLoad.instance.pathTool.ConnectPaths();
	}

	// A dug grave on (x, y)-(x, y+1) with a Poor Cross at (x, y+2).
	static Grave Dug(int x, int y)
	{
		Grave g = Grave.Create(new Rect(x, y, 1, 2));
		// Dig is repeated until it returns true, so the grave is fully dug before the cross goes
		// on.
		while (!g.Dig()) { }
		Put("Poor Cross", x, y + 2);
		// Ties the cross at (x, y+2) to the grave as its headstone, which the tests later read
		// back through g.headStone.
		Grave.SetGraveForHeadStoneSquare(Grid.GetSquare(new IntVector2(x, y + 2)));
		return g;
	}

	// An accepted type-0 job liking Daisies (and the other likes given) and disliking the Bench, engraved on the grave:
	// this schedules its hearse.
	static Job Engrave(Grave g, params string[] moreLikes)
	{
		// Daisies always comes first, so Engrave(other, "Roses") makes a job that likes Daisies
		// and Roses.
		SquareItemType[] likes = new[] { "Daisies" }.Concat(moreLikes).Select(n => Item(n)).ToArray();
		// Type 0 is the job whose price range the header gives; the Bench is its only dislike.
		Job job = JobManager.GenerateSpecificJob(0, likes, new SquareItemType[] { Item("Bench") });
		job.Accept();
		Host.Do("frames 1");
		g.AssignJob(job);
		return job;
	}

	// What the ceremony does to the job, without the walking.
	static Job Bury(Job job, bool zombie)
	{
		// True when the director can reach the grave; the walled-in test shows the false case,
		// where ValidSquares is empty.
		Assert.True(job.FuneralArrival(director));
		// Set before CreateReport, whose result then holds the Zombies entry, as in the zombie
		// test.
		job.sawZombie = zombie;
		job.Burial();
		job.CreateReport();
		return job;
	}

	static string Entries(Job job)
	{
		// Each entry reads "type name xcount total", for example "LikeSatisfied Daisies x2 34" for
		// two Daisies at $17 each.
		return string.Join(" | ", job.report.Select(e => e.type + " " + e.kindOfThing.ShortName + " x" + e.num + " " + e.total));
	}

	// Runs the game half a second at a time until the condition holds, for at most the given seconds.
	static void Until(System.Func<bool> done, int seconds)
	{
		// Until(done, 10) takes at most 20 steps of 0.5 s; the check after the loop fails the test
		// if the condition never held.
		for (int i = 0; i < seconds * 2 && !done(); i++) Host.Do("wait 0.5");
		Assert.True(done());
	}

	// The hearse has come, its director is out: talk to him and wait for the report.
	static void TalkToTheDirector()
	{
		Until(() => Grid.GetSquare(director).item != null, 10);
		// Clicks the Walk control, then the director's tile; the report's Okay button is the sign
		// that the talk and the ceremony are over.
		Host.Do("click Walk", "tile 14 0");
		Until(() => Host.Shows("Okay"), 40);
	}

	static bool UpNumber(string text)
	{
		// True when some UpNumber's GUIText reads exactly the given text, such as
		// "$134\nReputation +".
		return Object.FindObjectsOfType(typeof(UpNumber)).Any(u => ((GUIText)((Component)u).GetComponent(typeof(GUIText))).text == text);
	}

	static int Shards()
	{
		// The paid test expects as many shards as LithodesForBurial gives, and none once they have
		// been collected.
		return Object.FindObjectsOfType(typeof(Shard)).Length;
	}

	/// <summary>
	/// Follows one paid funeral end to end, through the report, the pay, reputation, shard pickup,
	/// the hearse's leaving and the save file.
	/// </summary>
	[Fact]
	public void PaidFuneralFromTheDirectorToThePayLithodesAndSave()
	{
		Host.NewGame(false);
		Grave g = Dug(10, 4);
		Put("Daisies", 9, 4, 11, 4);
		LayPath(10, 2, 10, 3);
		Job job = Engrave(g);
		// Read after engraving, so the later check sees only the funeral's pay.
		int money = Player.money;
		Until(() => Grid.GetSquare(director).item != null, 10);
		Host.Do("click Walk", "tile 14 0");
		// Funeralgoers and then a Soulstream must appear during the ceremony before the report is
		// shown.
		Until(() => Object.FindObjectsOfType(typeof(Funeralgoer)).Length > 0, 10);
		Until(() => Object.FindObjectsOfType(typeof(Soulstream)).Length > 0, 20);
		Until(() => Host.Shows("Okay"), 40);
		Assert.True(Host.Shows("Thank you for burying our loved one."));
		Assert.True(Host.Shows("Thanks for giving us the Daisies that we asked for."));
		// 112 is the report's sum for this layout: Daisies x2 (34), Space (6), Path (6) and the
		// Grave (66).
		Assert.True(Host.Shows("$ 112 + $22 = $134"));
		Assert.Empty(Object.FindObjectsOfType(typeof(Funeralgoer)));
		Assert.True(g.finished);
		Assert.Equal(1, JobManager.GraveyardPopulation);

		Host.Do("click Okay", "frames 2");
		Assert.Equal(money + 134, Player.money);
		Assert.True(UpNumber("$134\nReputation +"));
		Assert.Equal(0.075f, JobManager.instance.reputation, 4);
		Assert.Equal(JobState.Finished, job.state);
		Assert.DoesNotContain(job, JobManager.instance.jobQueue);
		int count = LithodeRewards.LithodesForBurial(job);
		Assert.Equal(count, Shards());
		// Visits every square the grave can be reached from, 1.5 s each, so the shards can become
		// lithodes.
		foreach (Square s in Funeral.ValidSquares(g, director)) Host.Do("tile " + s.location.x + " " + s.location.y, "wait 1.5");
		Until(() => Player.lithodes == count, 10);
		Assert.Equal(0, Shards());
		// By now no car whose name starts with Hearse is left in the scene.
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(CarController)), c => c.name.StartsWith("Hearse"));

		SaveLoad.SaveGraveyard("Next.xml");
		string save = File.ReadAllText(Profile.saveDirectoryPrefix + "Next.xml");
		Assert.Contains("<grave assigned=\"true\" finished=\"true\"", save);
		// The finished job keeps its score at the funeral (112) in the save.
		Assert.Contains("name=\"" + job.name + "\" type=\"0\" daysleft=\"2\" scoreAtFuneral=\"112\"", save);
		Assert.Contains("state=\"Finished\"", save);
		Assert.Contains("<player money=\"" + Player.money + "\" lithodes=\"" + count + "\"", save);
		// Formatted with the invariant culture so the expected text uses a decimal point whatever
		// the machine's locale.
		Assert.Contains("<reputation>" + JobManager.instance.reputation.ToString(System.Globalization.CultureInfo.InvariantCulture) + "<", save);
	}

	[Fact]
	public void FuneralsWithNoGraveOrTooCheapAGravePayNothingLowerReputationAndFreeTheGrave()
	{
		Host.NewGame(false);
		// Each unpaid funeral in this test takes 0.015 off: 0.15 goes to 0.135, then to 0.12.
		JobManager.InstantSetRep(0.15f);
		Job due = JobManager.GenerateSpecificJob(0, new SquareItemType[] { Item("Daisies") }, new SquareItemType[0]);
		due.Accept();
		Host.Do("frames 1");
		// With no days left, IncrementDay drops the job from the queue with no grave ready, and
		// its hearse still comes.
		due.daysLeft = 0;
		JobManager.IncrementDay();
		Assert.DoesNotContain(due, JobManager.instance.jobQueue);
		int money = Player.money;
		TalkToTheDirector();
		Assert.True(Host.Shows("We're not paying for this funeral."));
		Assert.True(Host.Shows("There was no grave ready for the funeral."));
		Assert.Empty(Object.FindObjectsOfType(typeof(Funeralgoer)));
		Host.Do("click Okay", "frames 2");
		Assert.Equal(money, Player.money);
		Assert.True(UpNumber("$0\nReputation -"));
		Assert.Equal(0.135f, JobManager.instance.reputation, 4);
		Assert.Equal(JobState.Finished, due.state);

		Grave g = Dug(10, 4);
		Put("Bench", 9, 4, 11, 4, 9, 5);
		Host.Do("wait 4");
		Job cheap = Engrave(g);
		TalkToTheDirector();
		Assert.True(Host.Shows("We're not paying for this funeral."));
		Assert.True(Host.Shows("The grave was not worth what the family meant to pay."));
		// 54 is under the type-0 minimum of $60, which the report gives as the reason for not
		// paying.
		Assert.Equal(54, cheap.scoreAtFuneral);
		Host.Do("click Okay", "frames 2");
		Assert.Equal(money, Player.money);
		Assert.Equal(0.12f, JobManager.instance.reputation, 4);
		Assert.Equal(0, Shards());
		Assert.False(g.assigned || g.finished);
		Assert.Null(g.job);
		Assert.True(g.headStone.collectible);
		Assert.False(g.coffin);
	}

	[Fact]
	public void AHearseLeftAloneComesAgainNextDayAndAReloadedGraveKeepsItsCoffinUntilTheFuneralFails()
	{
		Host.NewGame(false);
		Grave g = Dug(10, 4);
		Put("Bench", 9, 4, 11, 4, 9, 5);
		Job job = Engrave(g);
		Until(() => Grid.GetSquare(director).item != null, 10);
		// Single() also checks that exactly one car is in the scene at this point.
		CarController hearse = Object.FindObjectsOfType(typeof(CarController)).Cast<CarController>().Single();
		// The player walks away, sleeps through the night and leaves the hearse alone; the next
		// day a new car brings the same job.
		Host.Do("tile 0 14", "wait 6", "click Go to Sleep", "wait 4", "key Escape", "wait 6");
		// Compared with == rather than Assert.Null, so an engine object that has been destroyed
		// counts as gone.
		Assert.True(hearse == null);
		Assert.Same(job, Object.FindObjectsOfType(typeof(CarController)).Cast<CarController>().Single().job);
		Assert.Equal(JobState.Assigned, job.state);

		// Quits to the main menu and starts again, choosing Yard, so the grave below is the one
		// held by the grid after the reload.
		Host.Do("key Escape", "click Quit to Main Menu", "click Quit", "frames 3", "click Start", "frames 2");
		Host.Do("click OK", "frames 1", "select Yard", "frames 1", "click Ok", "frames 5");
		g = Grid.GetSquare(new IntVector2(10, 4)).grave;
		Assert.Equal(g.gravePit.position, g.coffin.position);
		TalkToTheDirector();
		Assert.True(Host.Shows("The grave was not worth what the family meant to pay."));
		Host.Do("click Okay", "frames 2");
		Assert.False(g.coffin);
		// After the failed funeral the hearse still leaves; the test waits up to 10 s for every
		// car to go.
		Until(() => Object.FindObjectsOfType(typeof(CarController)).Length == 0, 10);
	}

	[Fact]
	public void ReportListsMagicLikesDislikesSpacePathAndTheGraveItself()
	{
		Host.NewGame(false);
		Grave g = Dug(10, 4);
		Put("Daisies", 9, 4, 11, 4);
		Put("Bench", 9, 5);
		Put("Enchanted Urn", 11, 5);
		LayPath(10, 2, 10, 3);
		Job job = Bury(Engrave(g), false);
		// Every total here counts in the score: 30 + 34 - 6 + 6 + 6 + 66 = 136. The Daisies line
		// is two at $17 each, and the Bench is -6.
		Assert.Equal("MagicItem Enchanted Urn x1 30 | LikeSatisfied Daisies x2 34 | DislikeUnsatisfied Bench x1 -6 | "
			+ "NiceThing Space x1 6 | NiceThing Path x1 6 | NiceThing Grave x1 66", Entries(job));
		Assert.Equal(136, job.scoreAtFuneral);
		Assert.Equal(0, job.tip);
	}

	[Fact]
	public void UnconnectedPathNeighbourGraveAndZombieTakeFromTheReport()
	{
		Host.NewGame(false);
		Grave g = Dug(10, 4);
		Dug(12, 4);
		// A lone path tile at (10, 3) joins nothing: it gives a But entry worth 0 and no Path
		// bonus.
		LayPath(10, 3);
		Job job = Bury(Engrave(g), true);
		// With the dug grave at (12, 4) beside it there is no Space entry, and the zombie takes 33
		// from the grave's 66, leaving 33.
		Assert.Equal("But Unconnected Path x1 0 | NiceThing Grave x1 66 | Zombies Zombies x1 -33", Entries(job));
		Assert.Equal(33, job.scoreAtFuneral);
		Assert.Equal(0, job.tip);
	}

	[Fact]
	public void PerfectGraveGetsTheTipAndTheScoreIsClampedToTheUpperPrice()
	{
		Host.NewGame(false);
		Grave g = Dug(10, 4);
		// Five Daisies, the space and a connected path add the Perfect Grave entry: 85 + 6 + 6 +
		// 66 + 30 = 163.
		Put("Daisies", 9, 4, 11, 4, 9, 5, 11, 5, 9, 3);
		LayPath(10, 2, 10, 3);
		Job job = Bury(Engrave(g), false);
		Assert.Equal("LikeSatisfied Daisies x5 85 | NiceThing Space x1 6 | NiceThing Path x1 6 | NiceThing Grave x1 66 | "
			+ "NiceThing Perfect Grave x1 30", Entries(job));
		Assert.Equal(163, job.scoreAtFuneral);
		// 163 is over the type-0 upper price, so the score is clamped to 150.
		Assert.Equal(150, job.ClampFuneralScore());
		int money = Player.money;
		JobManager.FinishJob(job);
		// The pay is 180, 30 more than the clamped score.
		Assert.Equal(money + 180, Player.money);

		Grave other = Dug(6, 4);
		Put("Daisies", 5, 4);
		// Runs from (9, 2), beside the first grave's path at (10, 2), to (6, 3), just below the
		// second grave's foot, where only one Daisies stands for a job that also likes Roses.
		LayPath(9, 2, 8, 2, 7, 2, 6, 2, 6, 3);
		Job one = Bury(Engrave(other, "Roses"), false);
		Assert.Equal(0, one.tip);
	}

	[Fact]
	public void ValidSquaresSkipABlockedSideAndAWalledInGraveIsUnreachable()
	{
		Host.NewGame(false);
		Grave g = Dug(10, 4);
		// With column 9 walled from y 3 to 6, the valid squares left are the foot square (10, 3)
		// and column 11 from y 3 to 6, compared sorted as strings.
		for (int y = 3; y <= 6; y++) Grid.ReplaceSquare(new IntVector2(9, y), Grid.blockingType);
		List<Square> spots = Funeral.ValidSquares(g, director);
		Assert.Equal(new[] { "10,3", "11,3", "11,4", "11,5", "11,6" }, spots.Select(s => s.location.x + "," + s.location.y).OrderBy(s => s));

		// Walling column 11 and (10, 3) as well leaves no square from which the grave can be
		// reached.
		for (int y = 3; y <= 6; y++) Grid.ReplaceSquare(new IntVector2(11, y), Grid.blockingType);
		Grid.ReplaceSquare(new IntVector2(10, 3), Grid.blockingType);
		Assert.Empty(Funeral.ValidSquares(g, director));
		Job job = Engrave(g);
		// Then arrival fails, and the report holds only the CantReach entry, worth 0.
		Assert.False(job.FuneralArrival(director));
		job.CreateReport();
		Assert.Equal("CantReach Unreachable x1 0", Entries(job));
	}

	[Fact]
	public void ReputationStopsAtEachLevelThresholdAndNeverFallsBelowTheLevel()
	{
		Host.NewGame(false);
		Job job = JobManager.GenerateSpecificJob(0, new SquareItemType[0], new SquareItemType[0]);
		// At level 0, a good funeral from 0.24 stops at 0.25 and stays locked there through
		// further good funerals; a bad one still lowers it.
		JobManager.InstantSetRep(0.24f);
		JobManager.UpdateReputation(job, true);
		Assert.Equal(0.25f, JobManager.instance.reputation);
		Assert.True(JobManager.ReputationIsLocked());
		JobManager.UpdateReputation(job, true);
		Assert.Equal(0.25f, JobManager.instance.reputation);
		JobManager.UpdateReputation(job, false);
		Assert.True(JobManager.instance.reputation < 0.25f);

		// At level 1 the floor is 0.25, so a bad funeral from 0.26 stops there; back at level 0
		// the floor is 0, and 0.01 falls to 0.
		JobManager.instance.level = 1;
		JobManager.InstantSetRep(0.26f);
		JobManager.UpdateReputation(job, false);
		Assert.Equal(0.25f, JobManager.instance.reputation);
		JobManager.instance.level = 0;
		JobManager.InstantSetRep(0.01f);
		JobManager.UpdateReputation(job, false);
		Assert.Equal(0f, JobManager.instance.reputation);

		// At level 3 reputation tops out at 1, and a bad funeral no longer lowers it.
		JobManager.instance.level = 3;
		JobManager.InstantSetRep(0.99f);
		JobManager.UpdateReputation(job, true);
		Assert.Equal(1f, JobManager.instance.reputation);
		JobManager.UpdateReputation(job, false);
		Assert.Equal(1f, JobManager.instance.reputation);
	}

	[Fact]
	public void LithodesPerBurialGrowWithTheScoreAndTheLevel()
	{
		Host.NewGame(false);
		Job job = JobManager.GenerateSpecificJob(0, new SquareItemType[0], new SquareItemType[0]);
		// At level 0, scores 40 and 60 give 15, 105 gives 20, and 150 or 400 give 25.
		int[] scores = { 40, 60, 105, 150, 400 };
		int[] expected = { 15, 15, 20, 25, 25 };
		for (int i = 0; i < scores.Length; i++) {
			job.scoreAtFuneral = scores[i];
			Assert.Equal(expected[i], LithodeRewards.LithodesForBurial(job));
		}
		// The score is still 400 from the loop; level 2 raises the count from 25 to 30.
		JobManager.instance.level = 2;
		Assert.Equal(30, LithodeRewards.LithodesForBurial(job));
	}
}
