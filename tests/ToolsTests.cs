/*
 * Integration tests for gameplay in scene 3: job and delivery cars, walking and pathfinding, the
 * shovel, hand, chisel, axe, flower and path tools, and the buy menu. Helpers wrap grid lookups,
 * stock counts and the game clock, and Until polls by advancing the host half a second at a time.
 * Each test begins with Host.NewGame, then drives the game with host commands or calls its static
 * methods directly, and several set static state such as money, stock, the clock or a private path
 * cutoff before checking results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Cars and NPCs, walking and the tools in scene 3 as the host builds it. Mr. Jones starts at (9, 2); rocks at
// (5, 10)-(6, 10); the boxes at (0, 4), (0, 6), (0, 8), the garbage at (0, 10); a bench at (8, 11), trees at (7, 4) and (5, 6).
public class ToolsTests
{
	static Square At(int x, int y)
	{
		return Grid.GetSquare(new IntVector2(x, y));
	}

	static SquareItemType Type(string name)
	{
		return Grid.GetSquareItemTypeFromName(name);
	}

	static string Where()
	{
		Square s = MoveControllerPathfinder.PlayerSquare();
		return s.location.x + "," + s.location.y;
	}

	static int Owned(string name)
	{
		// Stock is keyed by item type, so the name is resolved to a type first.
		return Stock.stock[Type(name)].owned;
	}

	static T Tool<T>() where T : Tool
	{
		return Tools.instance.tools.OfType<T>().First();
	}

	static void Clock(float hour)
	{
		TimeManager.instance.timeOfDay = TimeManager.ConvertTime(hour);
	}

	static void Until(Func<bool> done, int seconds)
	{
		// Runs up to seconds * 2 waits of half a second, stopping once done holds; the final check
		// turns a timeout into a failure, so seconds 10 allows at most 20 waits.
		for (int i = 0; i < seconds * 2 && !done(); i++) Host.Do("wait 0.5");
		Assert.True(done());
	}

	static int Cars()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(CarController)).Length;
	}

	static JobNPC Family()
	{
		// The job family stands on (12, 0) once its car stops; null while nothing is there.
		SquareItem item = At(12, 0).item;
		return item == null ? null : (JobNPC)item.GetComponent(typeof(JobNPC));
	}

	// A grave dug to the end on (x, y)-(x, y+1).
	static Grave Dug(int x, int y)
	{
		// The rect is one wide and two long, so the grave covers (x, y) and (x, y+1); Dig is
		// called until it reports true.
		Grave g = Grave.Create(new Rect(x, y, 1, 2));
		while (!g.Dig()) { }
		return g;
	}

	static bool Attach(string headstone, int x, int y)
	{
		Grid.PlaceItem(new IntVector2(x, y), Type(headstone));
		return Grave.SetGraveForHeadStoneSquare(At(x, y));
	}

	static Job Accepted(int type, params string[] likes)
	{
		// Builds a job of the given type liking the named items, with an empty third list, accepts
		// it and runs one frame so the game sees it.
		Job job = JobManager.GenerateSpecificJob(type, likes.Select(n => Type(n)).ToArray(), new SquareItemType[0]);
		job.Accept();
		Host.Do("frames 1");
		return job;
	}

	[Fact]
	public void JobCarBringsAFamilyWhoseJobIsDeclinedThenTheNextOneAccepted()
	{
		Host.NewGame(false);
		Clock(7.98f);
		Until(() => Family() != null, 10);
		Job job = Family().job;
		// Walking to the family and waiting opens their dialog with the job's name, price range
		// and wishes.
		Host.Do("tile 12 0", "wait 3");
		Assert.True(Host.Shows(job.name));
		Assert.True(Host.Shows("Price: $60 - $150"));
		Assert.True(Host.Shows("We would like:"));
		// Declining removes the family and the job, and once the car has gone the job road is
		// freed.
		Host.Do("click Decline", "frames 2");
		Assert.Null(At(12, 0).item);
		Assert.DoesNotContain(job, JobManager.instance.jobQueue);
		Until(() => Cars() == 0, 10);
		Assert.False(JobScheduler.roadInUse);

		Clock(9.48f);
		Until(() => Family() != null, 10);
		job = Family().job;
		// The next family is accepted: the job enters the queue and the family leaves (12, 0).
		Host.Do("tile 12 0", "wait 3", "click Accept", "frames 2");
		Assert.Equal(JobState.Accepted, job.state);
		Assert.Contains(job, JobManager.instance.jobQueue);
		Assert.True(Host.Shows(job.name));
		Assert.Null(At(12, 0).item);
		Until(() => Cars() == 0, 10);
	}

	[Fact]
	public void WalkingGoesAroundTheRocksAndTheTutorialAllowsOnlyItsTools()
	{
		Host.NewGame(true);
		// In the tutorial, clicking Shovel selects no tool, while Walk is allowed.
		Host.Do("click Okay", "frames 2", "click Shovel", "frames 2");
		Assert.Null(Tools.instance.current);
		Host.Do("click Walk", "frames 1");
		Assert.IsType<Walk>(Tools.instance.current);
		Host.Do("tile 5 9", "wait 4");
		Assert.Equal("5,9", Where());
		Assert.True(Host.Shows("A car is coming up the road. When it stops, click on the family to talk to them."));
		Host.Do("click Okay", "frames 2");
		List<string> seen = new List<string>();
		// Each frame's square is recorded, so a route through either rock would show up; clicking
		// a rock afterwards leaves the player where he is.
		Host.Do("tile 5 11");
		for (int i = 0; i < 30; i++) { Host.Do("frames 1"); seen.Add(Where()); }
		Assert.DoesNotContain("5,10", seen);
		Assert.DoesNotContain("6,10", seen);
		Assert.Equal("5,11", Where());
		Host.Do("tile 5 10", "wait 1");
		Assert.Equal("5,11", Where());
	}

	[Fact]
	public void GraveIsDugToTheEndThenFilledBackAway()
	{
		Host.NewGame(false);
		// The first use makes the grave and two more digs finish it; after Fill, three uses remove
		// it from the square and from Grave.graves.
		Host.Do("click Shovel", "tile 3 5", "wait 4");
		Grave g = At(3, 5).grave;
		Assert.NotNull(g);
		Assert.Contains(g, Grave.graves);
		Host.Do("tile 3 5", "wait 2");
		Assert.False(g.IsDone());
		Host.Do("tile 3 5", "wait 2");
		Assert.True(g.IsDone());
		Host.Do("click Fill", "tile 3 5", "wait 2");
		Assert.False(g.IsDone());
		Host.Do("tile 3 5", "wait 2", "tile 3 5", "wait 2");
		Assert.Null(At(3, 5).grave);
		Assert.DoesNotContain(g, Grave.graves);
	}

	[Fact]
	public void StockIsTakenFromItsBoxPlacedHandedBackAndSold()
	{
		Host.NewGame(false);
		Grave g = Dug(3, 5);
		int crosses = Owned("Poor Cross");
		// Taking from the box costs one owned cross and switches to Hand; dropping it on (3, 7),
		// the end of the grave on (3, 5)-(3, 6), makes it the headstone.
		Host.Do("tile 0 4", "wait 4", "click Poor Cross", "frames 2");
		Assert.Equal("Poor Cross", Player.holding.type.FullName);
		Assert.Equal(crosses - 1, Owned("Poor Cross"));
		Assert.IsType<Hand>(Tools.instance.current);
		Host.Do("tile 3 7", "wait 3");
		Assert.Null(Player.holding);
		Assert.Same(At(3, 7).item, g.headStone);

		Host.Do("tile 0 6", "wait 4", "click Bench", "frames 2", "tile 8 11", "wait 3");
		Assert.Equal("Bench", Player.holding.type.FullName);
		Host.Do("tile 4 5", "wait 3");
		Assert.Equal("Bench", At(4, 5).item.type.FullName);
		// The one bench owned has been taken, so the box reports empty; carrying the bench back
		// returns it to stock.
		Host.Do("tile 0 6", "wait 3");
		Assert.True(Host.Shows("Your stock is empty. Visit Bingo the Delivery Man to get more supplies."));
		Host.Do("click Close", "frames 1", "tile 4 5", "wait 3");
		Assert.Null(At(4, 5).item);
		Host.Do("tile 0 6", "wait 3");
		Assert.Null(Player.holding);
		Assert.Equal(1, Owned("Bench"));

		Host.Do("tile 0 8", "wait 3", "click Daisies", "frames 2", "tile 2 7", "wait 3");
		Assert.Equal("Daisies", At(2, 7).item.type.FullName);
		Host.Do("tile 0 4", "wait 3", "click Poor Cross", "frames 2");
		int money = Player.money;
		// Dropping a cross on the garbage at (0, 10) sells it for 15.
		Host.Do("tile 0 10", "wait 3");
		Assert.Null(Player.holding);
		Assert.Equal(money + 15, Player.money);
	}

	[Fact]
	public void ChiselEngravesTheJobDropsTheCoffinAndCallsTheHearse()
	{
		Host.NewGame(false);
		Grave g = Dug(3, 5);
		Assert.True(Attach("Poor Cross", 3, 7));
		Job job = Accepted(0);
		// The chisel lists the job as its name with the grave's score; choosing it assigns the
		// grave, locks the headstone and calls a hearse whose coffin starts above the pit and is
		// in it after two seconds, after which the chisel no longer asks for a name.
		Host.Do("click Chisel", "tile 3 7", "wait 3");
		string label = job.name + " ($" + Value.ScoreGrave(g, job) + ")";
		Assert.True(Host.Shows(label));
		Host.Do("click " + label, "frames 2");
		Assert.True(g.assigned);
		Assert.Same(g, job.grave);
		Assert.Equal(JobState.Assigned, job.state);
		Assert.False(g.headStone.collectible);
		Assert.True(g.coffin.position.y > g.gravePit.position.y);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(CarController)), c => c.name.StartsWith("Hearse"));
		Host.Do("wait 2");
		Assert.Equal(g.gravePit.position, g.coffin.position);
		Host.Do("tile 3 7", "wait 2");
		Assert.False(Host.Shows("Engrave which name on this headstone?"));
	}

	[Fact]
	public void DeliveryManSellsStockAndLeavesAtHisHour()
	{
		Host.NewGame(false);
		Clock(11.99f);
		Until(() => At(6, 0).item != null, 10);
		int money = Player.money, owned = Owned("Poor Cross");
		// The delivery man stands on (6, 0); one Poor Cross costs 30 and buying closes the menu.
		// After 16.99 he and his car leave.
		Host.Do("tile 6 0", "wait 4");
		Assert.True(Host.Shows("Cart"));
		Host.Do("click Poor Cross", "frames 1", "click Buy", "frames 2");
		Assert.Equal(owned + 1, Owned("Poor Cross"));
		Assert.Equal(money - 30, Player.money);
		Assert.False(BuyMenu.instance.showMenu);
		Clock(16.99f);
		Until(() => At(6, 0).item == null, 5);
		Until(() => Cars() == 0, 10);
	}

	[Fact]
	public void PathLaidFromTheRoadIsConnectedAndOneAwayIsNot()
	{
		Host.NewGame(false);
		int money = Player.money;
		// Two dirt tiles cost 10, 5 each; (9, 2) counts as connected while (12, 5), laid apart,
		// does not.
		Host.Do("click Path", "click Dirt Path", "tile 9 2", "frames 1", "tile 12 5", "frames 1");
		Assert.Equal(TileType.DirtPath, At(9, 2).tileType);
		Assert.True(At(9, 2).ConnectedPath);
		Assert.Equal(TileType.DirtPath, At(12, 5).tileType);
		Assert.False(At(12, 5).ConnectedPath);
		Assert.Equal(money - 10, Player.money);
	}

	[Fact]
	public void AxeFellsATreeAndTheFlowerToolPlantsAndPicks()
	{
		Host.NewGame(false);
		int trees = UnityEngine.Object.FindObjectsOfType(typeof(TreeEffect)).Length;
		// Felling the tree at (7, 4) clears the square and one TreeEffect; planting takes a daisy
		// from stock, picking returns it, and with owned set to 1 the second planting at (5, 8)
		// finds none.
		Host.Do("click Axe", "tile 7 4", "wait 6");
		Assert.Null(At(7, 4).item);
		Assert.Equal(trees - 1, UnityEngine.Object.FindObjectsOfType(typeof(TreeEffect)).Length);
		int daisies = Owned("Daisies");
		Host.Do("click Flower", "click Daisies", "tile 5 7", "wait 3");
		Assert.Equal("Daisies", At(5, 7).item.type.FullName);
		Assert.Equal(daisies - 1, Owned("Daisies"));
		Host.Do("click Pick Flowers", "tile 5 7", "wait 3");
		Assert.True(At(5, 7).item == null);
		Assert.Equal(daisies, Owned("Daisies"));
		Stock.stock[Type("Daisies")].owned = 1;
		Host.Do("click Daisies", "tile 5 7", "wait 3", "tile 5 8", "wait 3");
		Assert.Null(At(5, 8).item);
		Assert.Equal(0, Owned("Daisies"));
	}

	[Fact]
	public void PathfindingGoesAroundBlockedSquaresAndGivesUpWalledInOrPastTheCutoff()
	{
		Host.NewGame(false);
		bool ok;
		LinkedList<Square> path = Grid.GetPath(At(5, 9), At(5, 11), 0f, out ok);
		Assert.True(ok);
		// The route passes (4, 10) to get round the rocks and leaves out the start square.
		Assert.Equal(new[] { At(4, 10), At(5, 11) }, path);

		// Blocks the eight squares around (10, 7), so no path reaches it and Walk leaves the
		// player on (9, 2).
		for (int x = 9; x <= 11; x++)
			for (int y = 6; y <= 8; y++)
				if (x != 10 || y != 7) Grid.ReplaceSquare(new IntVector2(x, y), Grid.blockingType);
		Grid.GetPath(At(9, 2), At(10, 7), 0f, out ok);
		Assert.False(ok);
		Host.Do("click Walk", "tile 10 7", "wait 1");
		Assert.Equal("9,2", Where());

		// With the private static cutoff at 10, the short trip to (14, 3) still returns two
		// squares while the long one to (10, 14) fails, and walking toward (9, 14) does not move
		// the player.
		typeof(Grid).GetField("pathCutoff", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 10);
		Assert.Equal(2, Grid.GetPath(At(12, 1), At(14, 3), 0f, out ok).Count);
		Assert.True(ok);
		Grid.GetPath(At(1, 1), At(10, 14), 0f, out ok);
		Assert.False(ok);
		Host.Do("tile 9 14", "wait 1");
		Assert.Equal("9,2", Where());
	}

	[Fact]
	public void ShovelMakesGravesOnlyOnFreePairsDigsToTheLimitAndFillsOnlyUnassignedOnes()
	{
		Host.NewGame(false);
		Shovel shovel = Tool<Shovel>();
		// The shovel refuses the bench, the rock, the box, (3, 0), and a square whose four
		// neighbours all hold benches.
		Assert.True(shovel.CanUseOn(At(3, 5)));
		Assert.False(shovel.CanUseOn(At(8, 11)));
		Assert.False(shovel.CanUseOn(At(3, 0)));
		Assert.False(shovel.CanUseOn(At(5, 10)));
		Assert.False(shovel.CanUseOn(At(0, 4)));
		foreach (IntVector2 side in new[] { new IntVector2(1, 0), new IntVector2(-1, 0), new IntVector2(0, 1), new IntVector2(0, -1) })
			Grid.PlaceItem(new IntVector2(12, 12) + side, Type("Bench"));
		Assert.False(shovel.CanUseOn(At(12, 12)));

		// With the player at world (3, 0, 6), the grave made from (3, 5) runs to (3, 4), not (3,
		// 6); three uses finish it and a finished grave can't be dug again.
		Player.transform.position = new Vector3(3, 0, 6);
		Host.Do("click Shovel", "tile 3 5", "wait 2");
		Grave g = At(3, 5).grave;
		Assert.Same(g, At(3, 4).grave);
		Assert.Null(At(3, 6).grave);
		Host.Do("tile 3 5", "wait 2", "tile 3 5", "wait 2");
		Assert.True(g.IsDone());
		Assert.False(shovel.CanUseOn(At(3, 5)));

		Host.Do("click Fill", "frames 1");
		// Fill accepts a square of an unassigned grave but not (6, 6), which has none; once the
		// grave is assigned Fill refuses, and using it leaves the grave done.
		Assert.True(shovel.CanUseOn(At(3, 4)));
		Assert.False(shovel.CanUseOn(At(6, 6)));
		g.assigned = true;
		Assert.False(shovel.CanUseOn(At(3, 4)));
		Host.Do("tile 3 4", "wait 2");
		Assert.True(g.IsDone());
	}

	[Fact]
	public void HeadstoneAttachesAtEitherEndFacingAwayNotAtTheSidesAndTheFenceFollowsIt()
	{
		Host.NewGame(false);
		Grave v = Dug(3, 5);
		// Side squares and the diagonal (2, 7) don't attach; the end square (3, 7) does, facing
		// back, and the other end (3, 4) is refused while a headstone is set.
		Assert.False(Attach("Poor Cross", 2, 5));
		Assert.False(Attach("Poor Cross", 4, 6));
		Assert.False(Attach("Poor Cross", 2, 7));
		Assert.Null(v.headStone);
		Assert.True(Attach("Poor Cross", 3, 7));
		Assert.Same(At(3, 7).item, v.headStone);
		Assert.True(Vector3.Distance(Vector3.back, v.headStone.transform.forward) < 0.01f);
		Assert.False(Attach("Poor Cross", 3, 4));
		Assert.Same(At(3, 7).item, v.headStone);

		// This grave lies across (10, 5)-(11, 5), so a headstone at (9, 5) attaches facing right.
		Grave h = Grave.Create(new Rect(10, 5, 2, 1));
		Assert.True(Attach("Poor Cross", 9, 5));
		Assert.True(Vector3.Distance(Vector3.right, h.headStone.transform.forward) < 0.01f);

		Grave w = Dug(6, 12);
		Tools.instance.SwitchTool("Hand");
		// The Family Plot's fence is hidden while held, shows once placed as headstone at (6, 11)
		// below the grave on (6, 12)-(6, 13), and hides again when the hand takes it back.
		SquareItem plot = Type("Family Plot").CreateInstance(Vector3.zero, Quaternion.identity);
		Player.SetHolding(plot);
		GameObject fence = ((SpecialHeadstoneFence)plot.GetComponent(typeof(SpecialHeadstoneFence))).fence;
		Assert.False(fence.active);
		Host.Do("tile 6 11", "wait 4");
		Assert.Same(plot, w.headStone);
		Assert.True(fence.active);
		Host.Do("tile 6 11", "wait 2");
		Assert.Same(plot, Player.holding);
		Assert.Null(w.headStone);
		Assert.False(fence.active);
	}

	[Fact]
	public void ChiselListsWaitingJobsRedBelowGreenInAndYellowAboveTheirPriceRange()
	{
		Host.NewGame(false);
		Grave g = Dug(3, 5);
		Attach("Poor Cross", 3, 7);
		// Jobs are green when the grave's score lies in their price range, red below and yellow
		// above, as the daisy-liking job scoring over 150 shows; a job holding another grave isn't
		// listed, and Cancel assigns nothing.
		foreach (int[] xy in new[] { new[] { 2, 5 }, new[] { 4, 5 }, new[] { 2, 6 }, new[] { 4, 6 }, new[] { 3, 4 } })
			Grid.PlaceItem(new IntVector2(xy[0], xy[1]), Type("Daisies"));
		Job inRange = Accepted(0), below = Accepted(1), above = Accepted(0, "Daisies"), elsewhere = Accepted(0);
		elsewhere.grave = Dug(10, 5);
		Host.Do("click Chisel", "tile 3 7", "wait 3");
		Func<Job, Color> colour = j => GUIRecorder.Last.Single(c => c.text.StartsWith(j.name + " ($")).color;
		Assert.Equal(Color.green, colour(inRange));
		Assert.Equal(Color.red, colour(below));
		Assert.Equal(Color.yellow, colour(above));
		Assert.True(Value.ScoreGrave(g, above) > 150);
		Assert.DoesNotContain(GUIRecorder.Last, c => c.text.StartsWith(elsewhere.name + " ($"));
		Host.Do("click Cancel", "frames 1");
		Assert.False(g.assigned);
		Assert.False(Host.Shows("Engrave which name on this headstone?"));
	}

	[Fact]
	public void BuyMenuOffersStockByLevelAndAvailabilityAndBuysOnlyWhatTheCashCovers()
	{
		Host.NewGame(false);
		// Availability is zeroed first so only these five items can appear; Marble Angel and Stone
		// Statue stay hidden although available.
		foreach (StockCount s in Stock.stock.Values) s.available = 0;
		Stock.stock[Type("Poor Cross")].available = 2;
		Stock.stock[Type("Granite Headstone")].available = 1;
		Stock.stock[Type("Marble Angel")].available = 1;
		Stock.stock[Type("Lamp Post")].available = 1;
		Stock.stock[Type("Stone Statue")].available = 1;
		BuyMenu.instance.Open();
		Host.Do("frames 2");
		Assert.True(Host.Shows("Granite Headstone"));
		Assert.False(Host.Shows("Marble Angel"));
		Host.Do("select Structures Tab", "frames 1");
		Assert.True(Host.Shows("Lamp Post"));
		Assert.False(Host.Shows("Stone Statue"));
		// Two clicks move both available crosses into the cart as x2, leaving only the cart's Poor
		// Cross entry; clicking it once puts one back.
		Host.Do("select Headstones Tab", "click Poor Cross", "click Poor Cross", "frames 1");
		Assert.True(Host.Shows("x2"));
		Assert.Equal(1, GUIRecorder.Last.Count(c => c.text == "Poor Cross"));
		Host.Do("click Poor Cross", "frames 1");
		Assert.True(Host.Shows("x1"));
		Assert.True(Host.Shows("Poor Cross"));

		// With 120 money, a cross at 30 plus the headstone at 100 make $130, leaving $-10, so no
		// Buy is offered; Cancel empties the cart and spends nothing.
		Player.money = 120;
		Host.Do("click Granite Headstone", "frames 1");
		Assert.True(Host.Shows("$130"));
		Assert.True(Host.Shows("$-10"));
		Assert.False(Host.Shows("Buy"));
		Host.Do("click Cancel", "frames 1");
		Assert.False(BuyMenu.instance.showMenu);
		Assert.Empty(BuyMenu.instance.cart);
		Assert.Equal(120, Player.money);

		int owned = Owned("Granite Headstone");
		BuyMenu.instance.Open();
		// Bought alone, the headstone takes 120 to 20 and uses up its one available unit.
		Host.Do("frames 2", "click Granite Headstone", "frames 1", "click Buy", "frames 1");
		Assert.Equal(20, Player.money);
		Assert.Equal(owned + 1, Owned("Granite Headstone"));
		Assert.Equal(0, Stock.stock[Type("Granite Headstone")].available);
	}

	[Fact]
	public void PathsConnectSideBySideFromTheRoadWithANewStampAndCostWhatTheyCost()
	{
		Host.NewGame(false);
		Path path = Tool<Path>();
		Tools.instance.SwitchTool("Dirt Path");
		// Two placements move the stamp on by 2, and a connected square carries the latest stamp.
		// (10, 3) touches (9, 2) only diagonally, so it connects once (10, 2) is laid beside both;
		// a laid tile, the rock and the tree take no path.
		long stamp = Path.lastConnected;
		Assert.True(path.MouseUp(At(9, 2)));
		Assert.True(path.MouseUp(At(10, 3)));
		Assert.Equal(stamp + 2, Path.lastConnected);
		Assert.Equal(Path.lastConnected, At(9, 2).connected);
		Assert.False(At(10, 3).ConnectedPath);
		Assert.True(path.MouseUp(At(10, 2)));
		Assert.True(At(10, 3).ConnectedPath);
		Assert.False(path.MouseUp(At(10, 2)));
		Assert.False(path.MouseUp(At(5, 10)));
		Assert.False(path.MouseUp(At(7, 4)));

		// Removing fails where no path is; after (9, 1), (10, 3) still counts as connected, after
		// (10, 1) too (9, 2) and (10, 3) are cut off, while (9, 0) stays connected.
		Tools.instance.SwitchTool("Remove Path");
		Assert.False(path.MouseUp(At(5, 5)));
		Assert.True(path.MouseUp(At(9, 1)));
		Assert.True(At(10, 3).ConnectedPath);
		Assert.True(path.MouseUp(At(10, 1)));
		Assert.False(At(9, 2).ConnectedPath);
		Assert.False(At(10, 3).ConnectedPath);
		Assert.True(At(9, 0).ConnectedPath);

		// A cobble tile costs 20, taking 24 to 4; a dirt tile's 5 is then not covered, so nothing
		// is laid and the money stays.
		Player.money = 24;
		Tools.instance.SwitchTool("Cobble Path");
		Assert.True(path.MouseUp(At(5, 5)));
		Assert.Equal(4, Player.money);
		Tools.instance.SwitchTool("Dirt Path");
		Assert.False(path.MouseUp(At(5, 4)));
		Assert.Equal(TileType.Grass, At(5, 4).tileType);
		Assert.Equal(4, Player.money);
	}

	[Fact]
	public void CarsTakeTheirRoadOneAtATimeAndFreeItWhenTheLastLeaves()
	{
		Host.NewGame(false);
		CarPath road = (CarPath)GameObject.Find("Job Road").GetComponent(typeof(CarPath));
		CarPath other = (CarPath)GameObject.Find("Boss Road").GetComponent(typeof(CarPath));
		// Two cars go on each road, first and second sharing one job, with the job road marked in
		// use; only the first on each road starts, and a forced leave destroys a waiting car.
		CarController first = Car.SpawnCar(Car.poorCars[0], road, Type("Grieving Family"), new IntVector2(12, 0));
		CarController second = Car.SpawnCar(Car.poorCars[0], road, Type("Widow"), new IntVector2(12, 0));
		CarController beside = Car.SpawnCar(Car.poorCars[0], other, Type("Widow"), new IntVector2(3, 0));
		CarController waiting = Car.SpawnCar(Car.poorCars[0], other, Type("Widow"), new IntVector2(3, 0));
		first.job = second.job = new Job();
		JobScheduler.roadInUse = true;
		Host.Do("frames 2");
		Assert.True(first.Started && beside.Started);
		Assert.False(second.Started || waiting.Started);
		waiting.ForceLeave();
		Host.Do("frames 1");
		Assert.False(waiting);

		Until(() => Family() != null, 10);
		Assert.Equal("Grieving Family", Family().GetComponent<SquareItem>().type.FullName);
		Host.Do("wait 1");
		Assert.False(second.Started);
		// First leaving clears the family; the road stays in use after first is gone so second
		// starts on the next frame, and it is freed once second leaves.
		first.ForceLeave();
		Host.Do("frames 2");
		Assert.Null(At(12, 0).item);
		Until(() => !first, 10);
		Assert.True(JobScheduler.roadInUse);
		Host.Do("frames 1");
		Assert.True(second.Started);
		second.ForceLeave();
		Until(() => !second, 10);
		Assert.Null(At(12, 0).item);
		Assert.False(JobScheduler.roadInUse);
	}
}
