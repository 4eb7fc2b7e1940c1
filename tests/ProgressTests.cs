/*
 * Plays the later game: land and reputation thresholds, prizes, boss jobs, zombies, ghosts and the
 * endgame scene. The helpers sleep through days, reload the autosave through the title menu, and
 * edit the cheat menu's Map.xml as an XmlDocument before loading it back, so a test can start from
 * a state that would take long to reach by play. WaitFor polls in half-second steps, so a test
 * need not know how long a car or a funeral takes. Other tests call game statics directly to step
 * reputation, days and triggers without waiting for the clock.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Reputation and land, prizes, boss jobs, zombies and ghosts, the endgame.
public class ProgressTests
{
	static void Cheats()
	{
		Host.Do("key Equals", "key Equals", "key Minus", "key Alpha0");
	}

	static void RaiseReputation()
	{
		// Ten presses raise reputation to 0.25, the first land threshold, where it locks.
		for (int i = 0; i < 10; i++) Host.Do("key Y");
	}

	static void WaitFor(Func<bool> done, float seconds)
	{
		// Checks done before each half-second wait and stops once it holds; with seconds = 3, t
		// runs 0, 0.5, …, 2.5, so there are at most six waits. The assert afterwards makes a
		// timeout fail the test.
		for (float t = 0; t < seconds && !done(); t += 0.5f) Host.Do("wait 0.5");
		Assert.True(done());
	}

	static bool DayGoesOn()
	{
		// The day goes on once the day end is over and the interface is back in its NORMAL state.
		return !TimeManager.instance.dayEnding && InterfaceStates.instance.state == InterfaceState.NORMAL;
	}

	// Skips the day-end report and waits for the next morning.
	static void SkipDayEnd()
	{
		WaitFor(() => Host.Shows("Skip (ESC)"), 10);
		Host.Do("key Escape");
		WaitFor(DayGoesOn, 10);
	}

	static void Sleep()
	{
		// Tapping the front step at (0, 14) brings up the sleep prompt.
		Host.Do("tile 0 14");
		WaitFor(() => Host.Shows("Go to Sleep"), 10);
		Host.Do("click Go to Sleep");
		SkipDayEnd();
	}

	// Back to the title screen and into the autosaved graveyard again.
	static void Reload()
	{
		// Quitting drops today's progress, so what loads is the autosave written by the last
		// sleep.
		Host.Do("click Menu", "frames 1", "click Quit to Main Menu", "frames 1", "click Quit", "frames 3", "click Start", "frames 2");
		Host.Do("click OK", "frames 1", "select Yard", "click Ok", "frames 5");
		Assert.Equal(3, Application.loadedLevel);
	}

	// Saves with the cheat menu, edits the file, and loads it with the cheat menu.
	static void LoadEdited(Action<XmlDocument> edit)
	{
		Cheats();
		// "Save as Save" writes the file with its gamestate, which the edit below needs.
		Host.Do("key O", "click Save as Save", "click Close", "frames 1");
		string file = Profile.saveDirectoryPrefix + "Map.xml";
		XmlDocument doc = new XmlDocument();
		doc.Load(file);
		edit(doc);
		doc.Save(file);
		// Loading through the cheat menu also passes through the day-end report, which SkipDayEnd
		// then skips.
		Host.Do("key O", "click Load");
		SkipDayEnd();
	}

	static void Put(XmlDocument doc, int x, int y, string item)
	{
		// The square must already be in the save; otherwise SelectSingleNode returns null and this
		// line throws. The item is added with no rotation (rw = 1).
		doc.SelectSingleNode("//square[location/@xpos='" + x + "' and location/@ypos='" + y + "']").InnerXml +=
			"<squareitem type=\"" + item + "\" rw=\"1\" rx=\"0\" ry=\"0\" rz=\"0\" />";
	}

	static void Set(XmlDocument doc, string path, object value)
	{
		// On an attribute path InnerText sets the attribute's value.
		doc.SelectSingleNode(path).InnerText = value.ToString();
	}

	// A buried grave at x, 9-10 with its poor cross at x, 8; its family liked daisies, disliked benches and saw it worth `score`.
	static string BuriedGrave(int x, int score, float happiness = 0)
	{
		// Happiness is written in the invariant culture so that a comma culture still gives a dot.
		// The caller must place the cross at (x, 8) itself.
		return "<grave assigned=\"true\" finished=\"true\" happiness=\"" + happiness.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\" digCount=\"3\"><graverect x=\"" + x + "\" y=\"9\" w=\"1\" h=\"2\" />"
			+ "<headstone><location xpos=\"" + x + "\" ypos=\"8\" /></headstone><job name=\"Ann Lee " + x + "\" type=\"0\" daysleft=\"0\" scoreAtFuneral=\"" + score
			+ "\" sawZombie=\"false\" valuableEnough=\"true\" reachable=\"true\" state=\"Finished\"><grave><location xpos=\"" + x + "\" ypos=\"9\" /></grave>"
			+ "<like name=\"Daisies\" /><dislike name=\"Bench\" /></job></grave>";
	}

	static XmlReader Xml(string xml)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
		// MoveToContent puts the reader on the root element, where the LoadFromXml methods start
		// reading.
		reader.MoveToContent();
		return reader;
	}

	static ProgressReward[] Prizes()
	{
		return GameObject.Find("Progress Reward Manager").GetComponent<ProgressRewardManager>().progressRewards;
	}

	static bool Active(string name)
	{
		GameObject g = GameObject.Find(name);
		return g != null && g.active;
	}

	[Fact]
	public void BuyingTheLotAtTheThresholdOpensTheLandAndThePrizePickedRidesTheTractorAfterALoad()
	{
		Host.NewGame(false);
		Cheats();
		Host.Do("key K");
		Host.Do("tile 15 3");
		// With the cash but no reputation, the lot at (15, 3) is not for sale.
		WaitFor(() => Host.Shows("This land costs $1000. You need more reputation or cash to buy it."), 10);
		Host.Do("click Close");
		RaiseReputation();
		Assert.Equal(0.25f, JobManager.instance.reputation);
		Host.Do("tile 15 3");
		WaitFor(() => Host.Shows("Buy this land for $1000?"), 10);
		int cash = Player.money;
		Host.Do("click Buy", "frames 1");
		// Buying raises the level to 1, costs $1,000, turns (15, 3) into grass and opens (18, 4)
		// while (18, 7) stays closed.
		Assert.Equal(1, JobManager.GetLevel());
		Assert.Equal(cash - 1000, Player.money);
		Assert.Equal("Grass", Grid.GetSquare(new IntVector2(15, 3)).type.name);
		Assert.True(Grid.GetSquare(new IntVector2(18, 4)).type.passable);
		Assert.False(Grid.GetSquare(new IntVector2(18, 7)).type.passable);
		Assert.True(Active("Open Gate"));
		// The prize picker lists the third prize as hidden.
		Assert.Contains("ZomB-Gone (hidden)", Host.Texts());
		// Picking the tractor closes the picker and owns prize 0.
		Host.Do("click Tractor", "frames 1");
		Assert.False(Host.Shows("Magic Item Set"));
		Assert.Equal(PrizeStatus.OWNED, Prizes()[0].GetStatus());

		Sleep();
		Reload();
		Assert.Equal(1, JobManager.GetLevel());
		// Prize states survive the reload: the tractor owned, the item set available and ZomB-Gone
		// still hidden.
		Assert.Equal(new PrizeStatus[] { PrizeStatus.OWNED, PrizeStatus.AVAILABLE, PrizeStatus.HIDDEN }, Prizes().Select(p => p.GetStatus()));
		Assert.True(Grid.GetSquare(new IntVector2(18, 4)).type.passable);
		// With the tractor owned, the Axe tool turns the player into the tractor, which clears the
		// item at (13, 6).
		Host.Do("click Axe", "frames 2");
		Assert.True(Player.IsTractor());
		Host.Do("tile 13 6");
		WaitFor(() => Grid.GetSquare(new IntVector2(13, 6)).item == null, 10);
	}

	[Fact]
	public void ABossComesAfterTheLandIsBoughtIsUnlockedWithLithodesAndBuried()
	{
		Host.NewGame(false);
		Cheats();
		Host.Do("key K");
		RaiseReputation();
		Host.Do("tile 15 3");
		WaitFor(() => Host.Shows("Buy"), 10);
		Host.Do("click Buy", "frames 1", "click Tractor", "frames 1");
		BossJob boss = JobManager.CurrentBossJob();
		Assert.Equal("Count Vladimir", boss.name);
		// The boss stays unreachable through three sleeps after the land is bought, then becomes
		// available.
		for (int i = 0; i < 3; i++) {
			Assert.Equal(BossState.Unreachable, boss.state);
			Sleep();
		}
		Assert.Equal(BossState.Available, boss.state);
		// 28,780 seconds is 7:59:40, twenty seconds before 8:00, so the boss car comes almost at
		// once.
		Host.Do("slide 28780");
		WaitFor(() => GameObject.Find("Mysterious Stranger(Clone)") != null, 10);
		Host.Do("tile 3 0");
		WaitFor(() => Host.Shows("Lithodes needed: 30"), 10);
		Host.Do("click Accept", "frames 1");
		Assert.Equal(BossState.Accepted, boss.state);
		Assert.True(Host.Shows("Count Vladimir"));
		Host.Do("tile 3 13");
		WaitFor(() => Host.Shows("Use Lithodes"), 10);
		Host.Do("click Use Lithodes", "frames 1");
		Assert.Equal(BossState.Unlocked, boss.state);
		// Using the lithodes takes the 30 shown as needed, leaving 70.
		Assert.Equal(70, Player.lithodes);
		Assert.True(Active("Restored Mausoleum"));
		Assert.True(((ParticleEmitter)GameObject.Find("Mausoleum I").GetComponentInChildren(typeof(ParticleEmitter))).particleCount > 0);
		WaitFor(() => GameObject.Find("Solemn Undertaker(Clone)") != null, 15);
		Host.Do("tile 14 0");
		// The undertaker's walk and the funeral can take long, hence the 90-second limit before
		// the eulogy shows.
		WaitFor(() => Host.Shows(boss.eulogy), 90);
		Assert.Equal(BossState.Buried, boss.state);
		Host.Do("click Okay", "frames 1");
		Assert.Equal(BossState.Complete, boss.state);

		Sleep();
		Reload();
		// The finished boss and the restored mausoleum survive the reload, and tapping the
		// mausoleum shows the eulogy again.
		Assert.Equal(BossState.Complete, JobManager.GetBossJob(0).state);
		Assert.True(Active("Restored Mausoleum"));
		Host.Do("tile 3 13");
		WaitFor(() => Host.Shows(boss.eulogy), 10);
	}

	[Fact]
	public void ZombiesRiseFromGravesWorthLessGoHomeOrExplodeAndAGhostEndsTheNight()
	{
		Host.NewGame(false);
		LoadEdited(doc => {
			Put(doc, 8, 8, "Poor Cross");
			Put(doc, 4, 8, "Poor Cross");
			// Both graves start with happiness 0 and scores of 83 and 500, so both have zombies at
			// first; daisies next to the first grave please its family.
			doc.SelectSingleNode("//graves").InnerXml = BuriedGrave(8, 83) + BuriedGrave(4, 500);
			Set(doc, "//reward[@name='ZomB-Gone']/@state", "OWNED");
		});
		Grave daisyGrave = Grave.graves.First(g => g.job.scoreAtFuneral == 83), poorGrave = Grave.graves.First(g => g != daisyGrave);
		WaitFor(() => daisyGrave.zombie && poorGrave.zombie, 3);
		Assert.True(GameObject.Find("Grave Stink(Clone)").GetComponent<ParticleEmitter>().emit);
		Host.Do("click Flower", "click Daisies", "tile 9 10");
		WaitFor(() => daisyGrave.happiness > 0, 15);
		WaitFor(() => !daisyGrave.zombie, 20);
		Assert.True(poorGrave.zombie);
		// ZomB-Gone, owned through the save edit, clears the other zombie, sets its happiness near
		// 1 and hides the button once used.
		Host.Do("click ZomB-Gone");
		WaitFor(() => !poorGrave.zombie, 3);
		Assert.True(poorGrave.happiness > 0.99f);
		Assert.False(Host.Shows("ZomB-Gone"));

		Vector3 camera = Camera.main.transform.position;
		// 75,500 seconds is 20:58:20; two ghosts appear and the night ends with the camera moved
		// away.
		Host.Do("click Walk", "slide 75500");
		WaitFor(() => Object.FindObjectsOfType(typeof(GhostMovement)).Length == 2, 5);
		WaitFor(() => TimeManager.instance.dayEnding, 30);
		Host.Do("wait 1");
		Assert.NotEqual(camera, Camera.main.transform.position);
		SkipDayEnd();
		Assert.Empty(Object.FindObjectsOfType(typeof(GhostMovement)));
		// After the night the ZomB-Gone button is back.
		Assert.True(Host.Shows("ZomB-Gone"));
		// 84,500 seconds is 23:28:20, and the Mother Ghost must appear within three seconds.
		Host.Do("slide 84500");
		WaitFor(() => GameObject.Find("Mother Ghost(Clone)") != null, 3);
	}

	[Fact]
	public void TheEndgameCarEndsTheGameWithTrophiesANewspaperAndALeaderboardEntry()
	{
		Host.NewGame(false);
		LoadEdited(doc => {
			// These values put the save at the last level with full reputation, the last boss
			// index, the sixth gift bought and the item set owned, which the endgame car needs.
			Set(doc, "//level", 3);
			Set(doc, "//reputation", 1);
			Set(doc, "//bossJobIndex", 2);
			Set(doc, "//day", 12);
			Set(doc, "//player/@money", 54321);
			Set(doc, "//dayEndProgress/@currentReward", 6);
			Set(doc, "//reward[@name='Magic Item Set']/@state", "OWNED");
		});
		Host.Do("slide 28780");
		WaitFor(() => GameObject.Find("Town Mayor(Clone)") != null, 10);
		Host.Do("tile 3 0");
		WaitFor(() => Host.Shows("End the Game"), 10);
		Host.Do("click End the Game", "frames 3");
		// Ending the game loads level 4, showing only the prize owned: the item set, not the
		// tractor or ZomB-Gone.
		Assert.Equal(4, Application.loadedLevel);
		Assert.True(Active("Magic Item Set"));
		Assert.False(Active("Tractor"));
		Assert.False(Active("ZomB-Gone"));
		foreach (string text in new string[] { "13", "$54,321", "B+" })
			Assert.Contains(text, Host.Texts());
		Assert.True(EndgameManager.AbleToOfferEndgame());

		// Reset and a title load without Host.Start keep the same HOME, so the leaderboard written
		// by the endgame is still there.
		Engine.Reset();
		Application.LoadLevel(0);
		Host.Do("frames 2", "click Start", "frames 2", "click View Leaderboards", "frames 1");
		Assert.Contains("Bob, Yard", Host.Texts());
		Assert.Contains("Won in 13 days", Host.Texts());
	}

	[Fact]
	public void ReputationStopsAtEachThresholdAndRaisingTheLevelMovesTheBossJobOn()
	{
		Host.NewGame(false);
		JobManager jobs = JobManager.instance;
		Job job = JobManager.GenerateSpecificJob(0, new SquareItemType[0], new SquareItemType[0]);
		// At zero reputation IncreaseLevel leaves the level at 0.
		JobManager.IncreaseLevel();
		Assert.Equal(0, JobManager.GetLevel());
		JobManager.InstantSetRep(0.24f);
		Assert.False(JobManager.ReadyToBuyLevel(1));
		// From 0.24, two good jobs stop exactly at the 0.25 threshold, where reputation locks
		// until the land is bought.
		JobManager.UpdateReputation(job, true);
		JobManager.UpdateReputation(job, true);
		Assert.Equal(0.25f, jobs.reputation);
		Assert.True(JobManager.ReadyToBuyLevel(1));
		Assert.True(JobManager.ReputationIsLocked());

		JobManager.IncreaseLevel();
		Assert.Equal(1, JobManager.GetLevel());
		// Level 1 has been bought, so level 1 is no longer "ready"; the level-up opens the prize
		// menu and reveals the second prize.
		Assert.False(JobManager.ReadyToBuyLevel(1));
		Assert.Equal(0, jobs.bossJobIndex);
		Assert.Equal(new PrizeStatus[] { PrizeStatus.AVAILABLE, PrizeStatus.AVAILABLE, PrizeStatus.HIDDEN }, Prizes().Select(p => p.GetStatus()));
		Assert.Equal(InterfaceState.MENU, InterfaceStates.instance.state);
		// A bad job does not lower reputation while it is locked.
		JobManager.UpdateReputation(job, false);
		Assert.Equal(0.25f, jobs.reputation);

		// An accepted but unfinished boss fails when the level rises again; the index moves to 1
		// and the third prize is revealed.
		JobManager.CurrentBossJob().Accept();
		JobManager.InstantSetRep(0.5f);
		JobManager.IncreaseLevel();
		Assert.Equal(BossState.Failed, JobManager.GetBossJob(0).state);
		Assert.Equal(1, jobs.bossJobIndex);
		Assert.Equal(PrizeStatus.AVAILABLE, Prizes()[2].GetStatus());

		// An unlocked boss keeps the index and sets waitingBoss until NotifyBossComplete moves on
		// to boss 2.
		JobManager.CurrentBossJob().state = BossState.Unlocked;
		JobManager.InstantSetRep(0.75f);
		JobManager.IncreaseLevel();
		Assert.Equal(3, JobManager.GetLevel());
		Assert.Equal(1, jobs.bossJobIndex);
		Assert.True(jobs.waitingBoss);
		JobManager.NotifyBossComplete();
		Assert.Equal(2, jobs.bossJobIndex);
		Assert.False(jobs.waitingBoss);
	}

	[Fact]
	public void PrizesAreRevealedOwnedAndTakenBackEitherWay()
	{
		Host.NewGame(false);
		ProgressReward[] prizes = Prizes();
		ProgressReward zombGone = prizes[2];
		zombGone.SetStatus(PrizeStatus.AVAILABLE);
		Assert.Equal(PrizeStatus.AVAILABLE, zombGone.GetStatus());
		// Only the OWNED state gives the player the tool, and leaving OWNED in either direction
		// takes it away again.
		Assert.False(Player.tools.hasZombieGone);
		zombGone.SetStatus(PrizeStatus.HIDDEN);
		Assert.Equal(PrizeStatus.HIDDEN, zombGone.GetStatus());
		zombGone.SetStatus(PrizeStatus.OWNED);
		Assert.True(Player.tools.hasZombieGone);
		Assert.True(ProgressRewardManager.HasReward(2));
		// Reveal does not lower an owned prize back to available.
		zombGone.Reveal();
		Assert.Equal(PrizeStatus.OWNED, zombGone.GetStatus());
		zombGone.SetStatus(PrizeStatus.AVAILABLE);
		Assert.False(Player.tools.hasZombieGone);
		Assert.False(ProgressRewardManager.HasReward(2));
		zombGone.SetStatus(PrizeStatus.OWNED);
		zombGone.SetStatus(PrizeStatus.HIDDEN);
		Assert.Equal(PrizeStatus.HIDDEN, zombGone.GetStatus());
		Assert.False(Player.tools.hasZombieGone);

		// Owning the magic item set adds one unit to the stock of its first item type.
		StockCount urns = Stock.stock[prizes[1].MagicItemSet[0]];
		int owned = urns.owned;
		prizes[1].SetStatus(PrizeStatus.OWNED);
		Assert.Equal(owned + 1, urns.owned);
		prizes[0].SetStatus(PrizeStatus.AVAILABLE);
		Assert.False(prizes[0].powerUpTool.tractorMode);
		prizes[0].SetStatus(PrizeStatus.OWNED);
		Assert.True(prizes[0].powerUpTool.tractorMode);
		ProgressRewardManager.ResetAvailability(0);
		Assert.Equal(PrizeStatus.AVAILABLE, prizes[0].GetStatus());

		// After RevealNextPrizes(5) the third prize is available, and HasReward is false for 3 and
		// −1, which fall outside the three prizes.
		ProgressRewardManager.RevealNextPrizes(5);
		Assert.Equal(PrizeStatus.AVAILABLE, prizes[2].GetStatus());
		Assert.False(ProgressRewardManager.HasReward(3));
		Assert.False(ProgressRewardManager.HasReward(-1));
	}

	[Fact]
	public void ABossJobWaitsThreeDaysThenCountsDownItsOwnDaysUntilItFails()
	{
		Host.NewGame(false);
		BossJob first = JobManager.GetBossJob(0);
		// Before any land is bought the boss stays unreachable; after the level rises it takes
		// three more days to become available with 5 days to go.
		JobManager.IncrementDay();
		Assert.Equal(BossState.Unreachable, first.state);
		JobManager.InstantSetRep(0.25f);
		JobManager.IncreaseLevel();
		for (int day = 0; day < 2; day++) {
			JobManager.IncrementDay();
			Assert.Equal(BossState.Unreachable, first.state);
		}
		JobManager.IncrementDay();
		Assert.Equal(BossState.Available, first.state);
		Assert.Equal(5, first.daysLeft);
		first.Accept();
		// Five days bring an accepted boss to 0 days left; the next day fails it and hides it from
		// the job queue.
		for (int day = 0; day < 5; day++) JobManager.IncrementDay();
		Assert.Equal(BossState.Accepted, first.state);
		Assert.Equal(0, first.daysLeft);
		JobManager.IncrementDay();
		Assert.Equal(BossState.Failed, first.state);
		Assert.False(first.showInJobQueue);

		// Unlocked and Complete bosses are not changed by a new day.
		first.state = BossState.Unlocked;
		JobManager.IncrementDay();
		Assert.Equal(BossState.Unlocked, first.state);
		first.state = BossState.Complete;
		JobManager.IncrementDay();
		Assert.Equal(BossState.Complete, first.state);
	}

	[Fact]
	public void GravesWorthLessThanAtTheirFuneralLoseHappinessAndAZombieRisesAtZero()
	{
		Host.NewGame(true);
		Grid.PlaceItem(new IntVector2(4, 8), Grid.GetSquareItemTypeFromName("Poor Cross"));
		Grid.PlaceItem(new IntVector2(8, 8), Grid.GetSquareItemTypeFromName("Poor Cross"));
		// The first grave has full happiness but was worth 500 at its funeral; the second has 0.5
		// and was worth 0. They are read under a comma culture, so a fine.happiness of 0.5 shows
		// the invariant parse.
		Host.WithCommaCulture(() => Grave.LoadAllFromXml(Xml("<graves>" + BuriedGrave(4, 500, 1) + BuriedGrave(8, 0, 0.5f) + "</graves>")));
		Grave poor = Grave.graves[0], fine = Grave.graves[1];
		Assert.Equal(0.5f, fine.happiness);
		ZombieManager zombies = GameObject.Find("Zombie Manager").GetComponent<ZombieManager>();
		ParticleEmitter stink = GameObject.Find("Grave Stink(Clone)").GetComponent<ParticleEmitter>();
		// On day 1 the check changes nothing; by day 4 the grave worth less than at its funeral
		// loses happiness and stinks, while the other gains.
		zombies.Trigger(1);
		Assert.Equal(1f, poor.happiness);
		TimeManager.instance.day = 4;
		zombies.Trigger(1);
		Assert.True(poor.happiness < 1f);
		Assert.True(stink.emit);
		Assert.True(stink.minEmission > 0);
		Assert.True(fine.happiness > 0.5f);
		// Trigger(−1) raises no zombie while happiness is above zero.
		zombies.Trigger(-1);
		Assert.Null(poor.zombie);

		// At zero happiness Trigger(−1) raises one zombie, and calling it again keeps that same
		// zombie.
		poor.SetHappiness(0.001f);
		zombies.Trigger(1);
		Assert.Equal(0f, poor.happiness);
		zombies.Trigger(-1);
		Zombie zombie = poor.zombie;
		Assert.NotNull(zombie);
		zombies.Trigger(-1);
		Assert.Same(zombie, poor.zombie);
		Assert.Null(fine.zombie);

		// 19 × 3600 is 19:00. Cleanup then sets the fine grave to 1, drops the poor one from 0.75
		// to 0.25 and gives back the used ZomB-Gone.
		TimeManager.instance.timeOfDay = 19 * 3600;
		zombies.Trigger(1);
		fine.SetHappiness(0.6f);
		poor.SetHappiness(0.75f);
		Prizes()[2].SetStatus(PrizeStatus.OWNED);
		Player.tools.hasZombieGone = false;
		zombies.Cleanup();
		Assert.Equal(1f, fine.happiness);
		Assert.Equal(0.25f, poor.happiness, 3);
		Assert.True(Player.tools.hasZombieGone);
	}

	[Fact]
	public void TheEndgameCarComesOnlyAtFullReputationWithTheLastGiftBoughtAndTheGameNotYetScored()
	{
		Host.NewGame(false);
		JobScheduler cars = GameObject.Find("Job Scheduler").GetComponent<JobScheduler>();
		Func<int> mayors = () => Object.FindObjectsOfType(typeof(CarController)).Count(c => ((CarController)c).spawningNPC.name == "Town Mayor");
		JobManager.instance.bossJobIndex = -1;
		JobManager.InstantSetRep(0.999f);
		DayEndScreen.LoadFromXml(Xml("<dayEndProgress thermoCash=\"0\" currentReward=\"6\" giftlessDays=\"0\" />"));
		// No mayor comes at 0.999 reputation, nor at full reputation with only five gifts bought,
		// nor on trigger id −1.
		cars.Trigger(1);
		Assert.Equal(0, mayors());
		JobManager.InstantSetRep(1f);
		DayEndScreen.LoadFromXml(Xml("<dayEndProgress thermoCash=\"0\" currentReward=\"5\" giftlessDays=\"0\" />"));
		cars.Trigger(1);
		Assert.Equal(0, mayors());
		DayEndScreen.LoadFromXml(Xml("<dayEndProgress thermoCash=\"0\" currentReward=\"6\" giftlessDays=\"0\" />"));
		cars.Trigger(-1);
		Assert.Equal(0, mayors());
		// Id 2 sends exactly one mayor car and takes the boss road; id 3 sends none while the road
		// is taken, and id 4 sends none once the game has been scored.
		cars.Trigger(2);
		Assert.Equal(1, mayors());
		Assert.True(JobScheduler.bossRoadInUse);
		cars.Trigger(3);
		Assert.Equal(1, mayors());
		JobScheduler.bossRoadInUse = false;
		EndgameManager.LoadFromXml(Xml("<endgame hasBeenScored=\"true\" />"));
		cars.Trigger(4);
		Assert.Equal(1, mayors());
	}
}
