// The host's scene 3, "Main Scene", built in code with plain values and blank art (its prefabs: MainScenePrefabs.cs).
// The grid is 20 x 16 squares of one unit; the road runs along its south edge (z = -1.5), the house stands west of it.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Sentinel for a tutorial stage index that this scene does not use. Being negative, it can
	/// never equal a real index into the stages array built in Tutorial.
	/// </summary>
	const int NoStage = -100;
	/// <summary>
	/// Numerals for the three mausoleums, receptacles, fences and lots. Each loop that indexes this
	/// array runs for three items, so adding a fourth of any of them needs a fourth numeral here
	/// first.
	/// </summary>
	static readonly string[] roman = { "I", "II", "III" };

	static void MainScene()
	{
		// grass stands for the whole asset set, because BuildMainAssets assigns every prefab
		// static in one pass. While grass still tests true, the prefabs from an earlier load are
		// reused as they are.
		if (!grass) BuildMainAssets();
		MainCamera(new Vector3(9.5f, 16, -4), new Vector3(60, 0, 0));
		Camera cam = Camera.main;
		Comp<PlayerCameraControl>(cam.gameObject);
		Comp<AudioSettings>(cam.gameObject);
		// Screenshot must be added to the main camera, because Managers later reads it back with
		// Camera.main.GetComponent<Screenshot>() for SaveLoad, and Map reuses that same reference.
		Screenshot shot = Comp<Screenshot>(cam.gameObject);
		shot.cam = cam;

		InterfaceStates ui = Add<InterfaceStates>("Interface States");
		// One entry per interface state, each listing the actions that state allows. DAYENDSCREEN
		// and PAUSED are given no actions, so their masks stay exactly as InterfaceStateStruct
		// constructs them.
		ui.states = new InterfaceStateStruct[] {
			UIState(InterfaceState.NORMAL, InterfaceAction.MENUOPEN, InterfaceAction.TOOLS, InterfaceAction.SHOWGAMEGUI, InterfaceAction.SYSMENU),
			UIState(InterfaceState.ANIMATING, InterfaceAction.SHOWGAMEGUI),
			UIState(InterfaceState.MENU, InterfaceAction.MENUCLOSE, InterfaceAction.SHOWGAMEGUI, InterfaceAction.SYSMENU),
			UIState(InterfaceState.DAYENDSCREEN),
			UIState(InterfaceState.PAUSED),
			UIState(InterfaceState.TUTORIALPOPUP, InterfaceAction.SHOWGAMEGUI)
		};

		StaticInitializer init = Add<StaticInitializer>("Static Initializer");
		// MrJones has to run before Managers. Managers reads tools.tools by position and finds the
		// "You Are Here Holder" object that MrJones creates.
		Tools tools = MrJones(init);
		init.gridParent = Obj("Grid").transform;
		init.sizeX = 20;
		init.sizeY = 16;
		init.squareSize = new Vector2(1, 1);
		init.pathCutoff = 400;
		init.squareTypes = squareTypes;
		init.normalSquareType = grass;
		init.noItemSquareType = gravel;
		init.blockingSquareType = blocked;
		init.squareItemTypes = itemTypes;
		// The same item may be listed more than once. Here poorCross appears twice, beside one
		// bench and one daisies.
		init.guaranteedFirstDayItems = new SquareItemType[] { poorCross, poorCross, bench, daisies };
		init.stockItemsPerDay = 12;
		init.skin = Skin;
		init.upNumberPrefab = upNumber;
		init.everythingElse = Tex("Everything Else", 50, 50);
		init.firework = firework;
		init.fireworkSound = Clip("firework", 2);
		init.happyGraphic = Tex("Happy Grave", 32, 32);
		init.unhappyGraphic = Tex("Unhappy Grave", 32, 32);
		init.zombieGraphic = Tex("Zombie Grave", 32, 32);
		init.restoredValueGraphic = Tex("Restored Value", 32, 32);
		init.perfectLarge = Tex("Perfect Grave", 256, 128);
		init.perfectFanfare = Clip("perfect fanfare", 3);
		init.subtitleText = Add<GUIText>("Subtitles");
		init.gravePitPrefab = gravePit;
		init.graveMaskPrefab = graveMask;
		init.graveCoverPrefab = graveCover;
		init.stinkPrefab = stink;
		init.coffinPrefabs = coffins;
		init.graveMeshes = graveMeshes;
		init.graveMasks = graveMasks;
		// The number of digs a grave needs follows the number of pit meshes. With digs = 3 in
		// BuildMainAssets, this is 3, so changing the mesh count also changes how many digs a
		// grave takes.
		init.digsRequired = graveMeshes.Length;
		init.poorCars = poorCars;
		init.averageCars = averageCars;
		init.richCars = richCars;
		init.sRichCars = sRichCars;
		init.carQueue = Add<CarQueue>("Car Queue");
		init.funeralgoers = mourners;
		init.priest = priest;
		init.funeralParticleEffect = soulstream;
		init.funeralgoerDustPuff = dustPuff;
		// These three values are positions in the stages array that Tutorial builds. Index 3 is
		// the wait after the car popup, 23 the wait after the hearse popup, and 25 the wait after
		// the watch-the-funeral popup. If stages are inserted or removed there, these values must
		// move with them.
		init.seeJobTutorialIndex = 3;
		init.firstFuneralNPCTutorialIndex = 23;
		init.firstFuneralTutorialIndex = 25;

		TimeManager time = Add<TimeManager>("Time Manager");
		time.dayStarts = 7;
		// The clock starts at the same hour as dayStarts, 7, so the first day opens at its start.
		time.timeOfDay = TimeManager.ConvertTime(7);
		time.timeSpeed = 120;
		time.accelTimeSpeed = 360;
		time.day = 1;
		time.oneWhitePixel = Tex("White Pixel", 1, 1);
		time.dayStartSound = Clip("rooster", 2);
		time.debug = true;

		// Managers, then Tutorial, then Places. Only Managers depends on earlier steps: it needs
		// the tools object and player hierarchy that MrJones built.
		Managers(tools);
		Tutorial();
		Places();
	}

	static InterfaceStateStruct UIState(InterfaceState state, params InterfaceAction[] allowed)
	{
		InterfaceStateStruct s = new InterfaceStateStruct();
		s.state = state;
		// Each listed action sets its own slot, indexed by the enum value. Listing an action twice
		// just sets the same slot twice, and actions left out are not touched.
		foreach (InterfaceAction a in allowed) s.mask[(int)a] = true;
		return s;
	}

	static Representation Rep(GameObject player, string name, params AnimationClip[] extra)
	{
		GameObject g = Child(player, name, Vector3.zero);
		Comp<MeshRenderer>(g);
		Representation rep = Comp<Representation>(g);
		// The clip array reserves four slots for the shared moves and then one slot per extra
		// clip. For example, "Person" with dig and chop gets 6 clips, with dig at index 4 and chop
		// at index 5.
		AnimationClip[] clips = new AnimationClip[4 + extra.Length];
		string[] moves = { "normalIdle", "normalWalk", "carryIdle", "carryWalk" };
		for (int i = 0; i < moves.Length; i++) clips[i] = AnimClip(moves[i], 1);
		// The extra clips are copied in after the four fixed moves, starting at index 4.
		extra.CopyTo(clips, moves.Length);
		// Anim makes clips[0] the default clip, so every representation starts on normalIdle.
		rep.anim = Anim(g, clips);
		return rep;
	}

	static Renderer Held(Representation rep, string name)
	{
		// The held model is a child of the representation, offset to (0.4, 1, 0). Its renderer
		// starts disabled, so the model is not drawn when the scene loads.
		Renderer r = Comp<MeshRenderer>(Child(rep.gameObject, name, new Vector3(0.4f, 1, 0)));
		r.enabled = false;
		return r;
	}

	static T ToolObj<T>(Tools tools, string name) where T : Tool
	{
		T tool = Comp<T>(Child(tools.gameObject, name, Vector3.zero));
		// Every tool gets its own child object under the Tools object, and each one receives the
		// same 0.3-second "invalid" clip.
		tool.invalidSound = Clip("invalid", 0.3f);
		return tool;
	}

	static ParticleEmitter Sparkle(GameObject parent, string name)
	{
		// The emitter sits one unit above its parent and has emit switched off, so nothing is
		// emitted at load.
		ParticleEmitter e = Comp<ParticleEmitter>(Child(parent, name, Vector3.up));
		e.emit = false;
		return e;
	}

	static DiggingReward Dug(string name, GameObject visual, float chance)
	{
		DiggingReward r = new DiggingReward();
		r.name = name;
		r.visualPrefab = visual;
		r.percentageChance = chance;
		return r;
	}

	// Mr. Jones: his person and tractor, his tools and what they hold.
	static Tools MrJones(StaticInitializer init)
	{
		GameObject player = Obj("Mr. Jones");
		player.transform.position = new Vector3(9, 0, 2);
		Comp<AudioSource>(player);
		BoxCollider body = Comp<BoxCollider>(player);
		body.size = new Vector3(0.6f, 2, 0.6f);
		body.center = new Vector3(0, 1, 0);
		Comp<MoveControllerPathfinder>(player);
		Comp<TestRepresentation>(player);
		init.playerCharacter = player;
		init.moneyUpSound = Clip("cash register", 1);
		init.moneyDownSound = Clip("coins spent", 1);
		init.mountClip = AnimClip("mount", 1);
		init.personRep = Rep(player, "Person", AnimClip("dig", 1), AnimClip("chop", 0.6f));
		// mountClip is assigned just above, so the tractor representation receives the same clip
		// object that init.mountClip holds. Moving this call above that assignment would pass null
		// into the extra clips.
		init.tractorRep = Rep(player, "Tractor", init.mountClip);
		GameObject sawArm = Child(init.tractorRep.gameObject, "Saw Arm", new Vector3(1, 1, 0));
		Comp<MeshRenderer>(sawArm);
		// The tractor is deactivated only after the saw arm is parented to it, so the saw arm
		// starts inactive along with it. The person representation stays active.
		init.tractorRep.gameObject.SetActiveRecursively(false);
		init.lithodeCollector = Comp<LithodeCollectorEffect>(Child(player, "Lithode Collector", new Vector3(0, 2.5f, 0)));
		init.lithodeCollector.sparkle = Sparkle(init.lithodeCollector.gameObject, "Collector Sparkle");
		init.lithodeCollector.collectSound = Clip("lithode chime", 0.5f);
		// A marker two levels deep: the holder sits three units above the player and its one child
		// carries a disabled renderer. Managers later finds the holder by name and takes its child
		// at index 0, so both the name and this nesting must stay as they are.
		Comp<MeshRenderer>(Child(Child(player, "You Are Here Holder", new Vector3(0, 3, 0)), "You Are Here", Vector3.zero)).enabled = false;

		Tools tools = Comp<Tools>(Child(player, "Tools", Vector3.zero));
		init.toolSettings = tools;
		Walk walk = ToolObj<Walk>(tools, "Walk");
		Hand hand = ToolObj<Hand>(tools, "Hand");
		hand.placeSound = Clip("put down", 0.4f);
		hand.pickupSound = Clip("pick up", 0.4f);
		Shovel shovel = ToolObj<Shovel>(tools, "Shovel");
		shovel.shovel = Held(init.personRep, "Shovel Model");
		// The dig clip is looked up by the name "dig", which only exists because "dig" was passed
		// as an extra clip to Rep above. Renaming it in one place means renaming it in the other.
		shovel.digAnimation = init.personRep.anim["dig"].clip;
		shovel.diggingRewards = Comp<DiggingRewards>(shovel.gameObject);
		// The chances add up to exactly 1.0 (0.4 + 0.25 + 0.1 + 0.25). Two of the rewards share
		// coinsModel, and the boot has its own model.
		shovel.diggingRewards.diggingRewards = new DiggingReward[] {
			Dug("money3", coinsModel, 0.4f), Dug("money10", coinsModel, 0.25f), Dug("money15", coinsModel, 0.1f), Dug("oldboot", bootModel, 0.25f)
		};
		shovel.diggingRewards.oldboot = boot;
		shovel.diggingRewards.coinParticles = Sparkle(player, "Coin Sparkle");
		Chisel chisel = ToolObj<Chisel>(tools, "Chisel");
		chisel.chisel = Held(init.personRep, "Chisel Model");
		chisel.text = "Engrave which name on this headstone?";
		chisel.greenChiselSound = Clip("chisel happy", 1);
		chisel.redYellowChiselSound = Clip("chisel doubtful", 1);
		Axe axe = ToolObj<Axe>(tools, "Axe");
		axe.axe = Held(init.personRep, "Axe Model");
		axe.axeAnimation = init.personRep.anim["chop"].clip;
		axe.sawArmHider = Comp<RecursiveHide>(sawArm);
		// The saw arm carries three clips in order: unfold, cutting, refold. unfold, as clips[0],
		// becomes its default clip.
		axe.sawAnimations = Anim(sawArm, AnimClip("unfold", 0.5f), AnimClip("cutting", 1), AnimClip("refold", 0.5f));
		axe.woodChips = Comp<ParticleEmitter>(sawArm);
		axe.woodChips.emit = false;
		axe.treeTypes = new SquareItemType[] { oak, pine };
		Flower flower = ToolObj<Flower>(tools, "Flower");
		Comp<AudioSource>(flower.gameObject);
		flower.flowerPlaceSound = Clip("plant flower", 0.5f);
		flower.flowerPickupSound = Clip("pick flower", 0.5f);
		flower.flowerPrefabs = new SquareItemType[] { daisies, roses, lilies };
		flower.pickupIcon = Tex("Pick Flowers", 64, 64);
		flower.emptyPickupIcon = Tex("Empty Hand", 64, 64);
		flower.pickupName = "Pick Flowers";
		flower.groundEffect = groundEffect;
		// Both flower tutorial indices are set to NoStage because the day-1 tutorial has no flower
		// stages.
		flower.pickFlowerTutorialIndex = NoStage;
		flower.placeFlowerTutorialIndex = NoStage;
		Path path = ToolObj<Path>(tools, "Path");
		path.subtoolNames = new string[] { "Dirt Path", "Cobble Path", "Remove Path" };
		path.roadSquares = new Vector2[] { new Vector2(9, 0), new Vector2(10, 0) };
		path.placeSound = Clip("lay path", 0.5f);
		path.preview = Add<TempTiledDecal>("Path Preview");
		Comp<MeshRenderer>(path.preview.gameObject).enabled = false;
		path.preview.addPathMaterial = new Material();
		path.preview.removePathMaterial = new Material();
		// The order of this array matters outside MrJones. Managers casts index 6 to Path and
		// hands index 4 (the axe) to the tractor prize. toolNames must stay parallel to it, entry
		// for entry.
		tools.tools = new Tool[] { walk, hand, shovel, chisel, axe, flower, path };
		tools.toolNames = new string[] { "Walk", "Hand", "Shovel", "Chisel", "Axe", "Flower", "Path" };
		return tools;
	}

	static GUIStyle Style(string name, float width, float height)
	{
		GUIStyle s = new GUIStyle();
		s.name = name;
		s.fixedWidth = width;
		s.fixedHeight = height;
		return s;
	}

	static SubbedAudioClip Subbed(string clip, float length, string subtitle)
	{
		SubbedAudioClip s = new SubbedAudioClip();
		s.audioClip = Clip(clip, length);
		s.subtitle = subtitle;
		return s;
	}

	static JobTypeDef JobDef(int lower, int upper)
	{
		JobTypeDef d = new JobTypeDef();
		d.lowerPrice = lower;
		d.upperPrice = upper;
		d.reputationUp = 0.05f;
		d.reputationDown = -0.03f;
		return d;
	}

	static EarlyJob Early(int wealth, SquareItemType like, SquareItemType dislike)
	{
		EarlyJob j = new EarlyJob();
		j.wealth = wealth;
		j.likes = new SquareItemType[] { like };
		// A null dislike gives an empty array rather than a one-element array holding null. For
		// example, Early(0, poorCross, null) yields likes = { poorCross } and dislikes = { }.
		j.dislikes = dislike ? new SquareItemType[] { dislike } : new SquareItemType[0];
		return j;
	}

	static JobReportItem Report(string name, string description)
	{
		JobReportItem r = new JobReportItem();
		// The short and full names are the same string, and the icon texture takes that name too.
		r.shortName = r.fullName = name;
		r.description = description;
		r.icon = Tex(name, 50, 50);
		return r;
	}

	static CarPath Road(string name, float stopX)
	{
		CarPath road = Add<CarPath>(name);
		// Every road has three nodes, at x = -8, x = stopX and x = 28, all on z = -1.5 and turned
		// 90 degrees about the vertical axis. Only the middle node is flagged to wait. For
		// example, "Job Road" with stopX 12 has nodes at -8, 12 and 28, and its car waits at x =
		// 12.
		float[] xs = { -8, stopX, 28 };
		road.path = new CarNode[xs.Length];
		for (int i = 0; i < xs.Length; i++) {
			road.path[i] = Comp<CarNode>(Child(road.gameObject, "Car Node " + i, new Vector3(xs[i], 0, -1.5f)));
			road.path[i].transform.rotation = Quaternion.Euler(0, 90, 0);
			road.path[i].wait = i == 1;
		}
		return road;
	}

	static GUIText Label(string name, string text)
	{
		GUIText t = Add<GUIText>(name);
		t.text = text;
		return t;
	}

	static FadableGUIText Fadable(string name, string text)
	{
		// FadableGUIText is added to the same object as the GUIText that Label creates, so the two
		// components share one game object.
		return Label(name, text).gameObject.AddComponent<FadableGUIText>();
	}

	static TiledDecal Decal(string name, TileType tileType)
	{
		TiledDecal d = Add<TiledDecal>(name);
		d.tileType = tileType;
		Comp<MeshRenderer>(d.gameObject);
		return d;
	}

	static ProgressReward Prize(string name, PrizeType type, string description)
	{
		ProgressReward p = new ProgressReward();
		p.rewardName = name;
		p.type = type;
		p.description = description;
		p.icon_available = Tex(name, 128, 128);
		p.icon_unavailable = Tex(name + " (hidden)", 128, 128);
		p.icon_owned = Tex(name + " (owned)", 128, 128);
		return p;
	}

	static Reward Gift(string name, int cost, int lockLevel, string thanks)
	{
		Reward r = new Reward();
		r.name = name;
		r.cost = cost;
		r.lockLevel = lockLevel;
		r.collected = Tex(name, 100, 100);
		r.notCollected = Tex(name + " (wished for)", 100, 100);
		// The thanks clip is named "mimi" followed by the lower-cased gift name, for example "mimi
		// box of chocolates", and lasts 4 seconds.
		r.clip = Subbed("mimi " + name.ToLower(), 4, thanks);
		return r;
	}

	static BossJob[] Bosses()
	{
		string[] names = { "Count Vladimir", "The Lighthouse Keeper", "Old King Cole" };
		BossJob[] bosses = new BossJob[names.Length];
		for (int i = 0; i < bosses.Length; i++) {
			// The mausoleums step four units apart along x: 3, 7 and 11. Each stands at z = 14.5.
			// The first matches the boss road's stop at x = 3.
			int x = 3 + 4 * i;
			BossStructure s = Add<BossStructure>("Mausoleum " + roman[i]);
			s.transform.position = new Vector3(x, 0, 14.5f);
			s.niceVersion = Child(s.gameObject, "Restored Mausoleum", Vector3.zero);
			s.damagedVersion = Child(s.gameObject, "Crumbling Mausoleum", Vector3.zero);
			Comp<MeshRenderer>(s.niceVersion);
			Comp<MeshRenderer>(s.damagedVersion);
			Comp<DistanceMeshCuller>(s.niceVersion);
			Comp<DistanceMeshCuller>(s.damagedVersion);
			s.particleEmitters = new ParticleEmitter[] { Sparkle(s.gameObject, "Mausoleum Sparkle") };
			// The funeral area is five squares wide, centred on the mausoleum's x, and two rows
			// deep starting at row 12. For example, i = 1 gives x = 7 and Rect(5, 12, 5, 2).
			s.funeralSquares = new Rect(x - 2, 12, 5, 2);
			s.soulstreamSquare = new Vector2(x, 14);
			BossJob b = bosses[i] = new BossJob();
			b.name = names[i];
			b.introductionText = names[i] + " wishes to rest in the old mausoleum. Bring the lithodes to open it.";
			b.eulogy = names[i] + " rests at last. The whole town came to see.";
			b.icon = Tex(names[i], 128, 128);
			b.daysLeft = 5;
			// The lithode requirement grows by 30 for each boss: 30, 60 and then 90.
			b.requiredLithodes = 30 * (i + 1);
			b.state = BossState.Unreachable;
			b.structure = s;
			b.carType = bossCarriage;
		}
		return bosses;
	}

	static void Managers(Tools tools)
	{
		JobManager jobs = Add<JobManager>("Job Manager");
		jobs.debug = true;
		jobs.jobNamesSource = Text("jobNames.txt");
		// Four price tiers, each with a lower and upper price. JobDef gives all four the same
		// reputation gain and loss.
		jobs.jobTypeDef = new JobTypeDef[] { JobDef(60, 150), JobDef(200, 450), JobDef(500, 1000), JobDef(1200, 2500) };
		// Entries 0 and 3 have the same likes and dislikes as the first-day settings given to the
		// JobScheduler below. They should be changed together.
		jobs.earlyJobs = new EarlyJob[] { Early(0, poorCross, null), Early(0, bench, daisies), Early(1, granite, lampPost), Early(0, daisies, bench) };
		jobs.preferencePossibilities = new SquareItemType[] { poorCross, granite, angel, familyPlot, bench, lampPost, statue, daisies, roses, lilies };
		jobs.checkMark = Tex("Check Mark", 32, 32);
		jobs.redX = Tex("Red X", 32, 32);
		jobs.noGraveReport = Report("No Grave", "There was no grave ready for the funeral.");
		jobs.notReachableReport = Report("Unreachable", "The mourners could not get to the grave.");
		jobs.tooCheapReport = Report("Too Cheap", "The grave was not worth what the family meant to pay.");
		jobs.pathReport = Report("Path", "A path from the road leads to the grave.");
		jobs.unconnectedPathReport = Report("Unconnected Path", "The path by the grave does not reach the road.");
		jobs.spaceReport = Report("Space", "The grave has room around it.");
		jobs.zombiesReport = Report("Zombies", "The mourners saw a zombie!");
		jobs.normalReport = Report("Grave", "The grave itself.");
		jobs.perfectGraveReport = Report("Perfect Grave", "Everything the family wished for: they left a tip.");
		jobs.bossJobs = Bosses();

		JobScheduler jobCars = Add<JobScheduler>("Job Scheduler");
		// Each road's waiting x must line up with its NPC location. Job Road stops at 12 to match
		// (12, 0), Boss Road at 3 to match (3, 0), Delivery Road at 6 to match (6, 0), and the
		// hearse roads at 14 and 17 to match the two funeral locations.
		jobCars.carPath = Road("Job Road", 12);
		jobCars.bossCarPath = Road("Boss Road", 3);
		jobCars.jobNPCs = jobNPCs;
		jobCars.bossJobNPC = bossNPC;
		jobCars.endGameNPC = endgameNPC;
		jobCars.jobNPCLocation = new Vector2(12, 0);
		jobCars.bossJobNPCLocation = new Vector2(3, 0);
		jobCars.jobTimes = new float[] { 8, 9.5f, 11, 13, 14.5f, 16, 17.5f };
		jobCars.firstDayFirstJob = 0;
		jobCars.firstDaySecondJob = 3;
		// The first job likes poorCross. The second likes daisies and dislikes bench. Both are
		// stocked on day 1 through guaranteedFirstDayItems.
		jobCars.firstDayLikes = new SquareItemType[] { poorCross };
		jobCars.firstDayDislikes = new SquareItemType[0];
		jobCars.firstDaySecondLikes = new SquareItemType[] { daisies };
		jobCars.firstDaySecondDislikes = new SquareItemType[] { bench };

		DeliveryScheduler van = Add<DeliveryScheduler>("Delivery Scheduler");
		van.arrivalHour = 9;
		van.departHour = 17;
		van.firstDayArrivalHour = 12;
		van.deliveryVan = deliveryVan;
		van.deliveryPath = Road("Delivery Road", 6);
		van.deliveryNPCLocation = new Vector2(6, 0);
		van.deliveryNPC = deliveryNPC;

		FuneralScheduler funerals = Add<FuneralScheduler>("Funeral Scheduler");
		funerals.hearse = hearse;
		// The hearse paths, funeral NPC locations and funeral times are parallel two-entry arrays,
		// so entry i of each belongs to the same funeral slot.
		funerals.hearsePath = new CarPath[] { Road("Hearse Road I", 14), Road("Hearse Road II", 17) };
		funerals.funeralNPC = funeralNPC;
		funerals.bossFuneralNPC = bossFuneralNPC;
		funerals.funeralNPCLocations = new Vector2[] { new Vector2(14, 0), new Vector2(17, 0) };
		funerals.funeralTimes = new float[] { 10, 15 };

		SaveLoad save = Add<SaveLoad>("Save Load");
		save.version = "1.0";
		save.loadOnStart = true;
		save.debugFileName = "Map.xml";
		save.dirtPath = Decal("Dirt Paths", TileType.DirtPath);
		save.cobblePath = Decal("Cobble Paths", TileType.CobblePath);
		// The cast depends on the Path tool staying at index 6 of tools.tools, in the order
		// MrJones sets. Moving it would make this cast throw.
		save.pathTool = (Path)tools.tools[6];
		save.saveText = Fadable("Save Text", "Game Saved");
		save.saveIndicator = Fadable("Save Indicator", "Saving...");
		// This is the Screenshot added to the main camera at the start of MainScene. Map uses the
		// same reference below.
		save.screenshotter = Camera.main.GetComponent<Screenshot>();

		Add<SystemMenu>("System Menu").confirmQuitSize = new Vector2(420, 160);

		DayEndScreen dayEnd = Add<DayEndScreen>("Day End Screen");
		House(dayEnd);
		// Costs climb from 200 to 25000, and each gift has a lock level from 0 to 4.
		// dayEnd.lockGraphics, set below, has four textures.
		dayEnd.rewards = new Reward[] {
			Gift("Box of Chocolates", 200, 0, "Chocolates! You do know the way to my heart, dear."),
			Gift("Silk Scarf", 600, 0, "Thank you, darling. This silk scarf will keep me warm."),
			Gift("Pearl Necklace", 1500, 1, "Lovely pearls! Wait till the bridge club sees them."),
			Gift("Fur Coat", 4000, 2, "Wonderful! A fur coat, just like the Mayor's wife's."),
			Gift("Diamond Ring", 10000, 3, "Marvellous! Now I know you love me."),
			Gift("Castle in Spain", 25000, 4, "Oh, Mr. Jones! A castle in Spain!")
		};
		dayEnd.nagClips = new SubbedAudioClip[] {
			Subbed("mimi nag 1", 3, "Still no present for me? Hmph."),
			Subbed("mimi nag 2", 3, "My mother was right about you.")
		};
		dayEnd.minPercentPerDay = 0;
		dayEnd.maxPercentPerDay = 0.5f;
		dayEnd.daysBetweenNags = 2;
		dayEnd.width = 900;
		dayEnd.height = 600;
		dayEnd.costLabelOffset = 60;
		dayEnd.backgroundStyle = Style("dayEndBackground", 0, 0);
		dayEnd.prizeWell = Style("prizeWell", 110, 110);
		dayEnd.prizeWellCurrent = Style("prizeWellCurrent", 110, 110);
		dayEnd.thermometerBG = Style("thermometerBG", 60, 0);
		dayEnd.thermometerFill = Style("thermometerFill", 40, 0);
		dayEnd.headers = Style("dayEndHeader", 0, 0);
		dayEnd.items = Style("dayEndItem", 0, 0);
		dayEnd.buyButton = Style("buyButton", 500, 300);
		dayEnd.descripText = Style("dayEndText", 0, 0);
		dayEnd.cashStyle = Style("cash", 0, 0);
		dayEnd.depositButton = Style("depositButton", 0, 0);
		dayEnd.prizeMatrixStyle = Style("prizeMatrix", 0, 0);
		dayEnd.lockStyle = Style("lock", 0, 0);
		dayEnd.reportTitleGraphic = Tex("Day Report Title", 400, 80);
		dayEnd.mimiHappyHeadGraphic = Tex("Mimi Happy", 256, 256);
		dayEnd.mimiUnhappyHeadGraphic = Tex("Mimi Cross", 256, 256);
		dayEnd.starShineGraphic = Tex("Star Shine", 400, 400);
		dayEnd.checkmark = Tex("Gift Check", 32, 32);
		dayEnd.lotForSaleIcon = Tex("Lot For Sale", 128, 128);
		dayEnd.lockGraphics = new Texture[] { Tex("Lock I", 64, 64), Tex("Lock II", 64, 64), Tex("Lock III", 64, 64), Tex("Lock Reputation", 64, 64) };
		dayEnd.buyButtonAppears = Clip("buy it now", 1);
		dayEnd.buyButtonPressed = Clip("bought it", 1);
		dayEnd.thermometerTick = Clip("tick", 0.1f);

		BuyMenu buy = Add<BuyMenu>("Buy Menu");
		buy.categoryInfo = new CategoryInfo[3];
		for (int i = 0; i < buy.categoryInfo.Length; i++) {
			buy.categoryInfo[i] = new CategoryInfo();
			// Categories are taken from enum values 1, 2 and 3, skipping value 0. Each tab texture
			// is named from the enum's text plus "s Tab".
			buy.categoryInfo[i].category = (StockCategory)(i + 1);
			buy.categoryInfo[i].image = Tex(buy.categoryInfo[i].category + "s Tab", 64, 64);
		}

		CursorManager cursor = Add<CursorManager>("Cursor Manager");
		cursor.defaultCursor = Tex("Cursor", 32, 32);
		cursor.specialCursor = Tex("Talk Cursor", 32, 32);

		HelpScreen help = Add<HelpScreen>("Help Screen");
		help.glowTexture = Tex("Help Glow", 300, 300);
		help.windowRect = new Rect(0, 0, 700, 520);
		help.promptRect = new Rect(110, 20, 300, 80);
		string[] pages = { "Help Contents", "Getting Jobs", "Digging Graves", "Headstones", "Engraving", "Decorating", "Funerals", "Ending the Day" };
		help.pages = new Texture2D[pages.Length];
		for (int i = 0; i < pages.Length; i++) help.pages[i] = Tex("Help: " + pages[i], 700, 500);

		Map map = Add<Map>("Map");
		map.screenShotter = save.screenshotter;
		map.handGraphic = Tex("Map Hand", 200, 200);
		map.fogGraphics = new Texture2D[] { Tex("Fog 0", 512, 512), Tex("Fog 1", 512, 512), Tex("Fog 2", 512, 512) };
		map.snapshotClip = Clip("camera shutter", 0.5f);
		map.rotationPivot = new Vector2(256, 512);
		map.rotationRate = 0.5f;
		map.buttonPositionX = 0;
		map.buttonPositionY = -520;
		map.buttonWidth = 512;
		map.buttonHeight = 50;
		map.popPositionX = -20;
		map.popPositionY = -20;
		map.popWidth = 200;
		map.popHeight = 30;
		map.popStyle = Style("population", 0, 0);
		map.saveIcon = Tex("Save Icon", 32, 32);
		map.tookSnapshotIcon = Tex("Saved Icon", 32, 32);
		map.nameOverlay = Label("Map Name", "");
		map.populationOverlay = Label("Map Population", "");
		// This finds the marker that MrJones created by name, then takes its first child, "You Are
		// Here", and casts that child's MeshRenderer.
		map.youAreHereHolder = GameObject.Find("You Are Here Holder").transform;
		map.youAreHere = (MeshRenderer)map.youAreHereHolder.GetChild(0).GetComponent(typeof(MeshRenderer));

		ProgressRewardManager prizes = Add<ProgressRewardManager>("Progress Reward Manager");
		prizes.newPrizeSound = Clip("new prize", 2);
		prizes.progressRewards = new ProgressReward[] {
			Prize("Tractor", PrizeType.POWERUP, "Mr. Jones rides a tractor, and its saw fells trees in one go."),
			Prize("Magic Item Set", PrizeType.MAGICSET, "An enchanted urn that every family likes."),
			Prize("ZomB-Gone", PrizeType.ZOMBGON, "One spray sends every zombie back to its grave.")
		};
		// The tractor prize is tied to tools.tools[4], the Axe. Its saw arm and saw animations
		// live on the tractor representation.
		prizes.progressRewards[0].powerUpTool = tools.tools[4];
		prizes.progressRewards[1].MagicItemSet = new SquareItemType[] { urn };

		ZombieManager zombieManager = Add<ZombieManager>("Zombie Manager");
		zombieManager.zombiePrefabs = zombies;
		zombieManager.zombieExplosion = zombieExplosion;
		// Index 2 is the ZomB-Gone entry in progressRewards above. Reordering the prizes requires
		// updating this index.
		zombieManager.zombgonRewardIndex = 2;
		zombieManager.zombieExplosionSound = Clip("zombie explosion", 1);
		GhostManager ghosts = Add<GhostManager>("Ghost Manager");
		ghosts.wimpyGhostPrefab = wimpyGhost;
		ghosts.motherGhostPrefab = motherGhost;
		ghosts.wimpyGhostTime = 21;
		ghosts.motherGhostTime = 23.5f;
		LithodeRewards lithodes = Add<LithodeRewards>("Lithode Rewards");
		lithodes.maxBonus = 10;
		lithodes.lithodeEffect = lithodeShard;
		Comp<TestLithode>(lithodes.gameObject);

		GridEditor.noSquareItemGUIContent = new GUIContent("No Item", null, "Takes the item off a square.");
		Add<GridEditor>("Grid Editor");
		Add<SubbedAudioManager>("Subbed Audio Manager").gameObject.AddComponent<AudioSource>();
		Add<ScreenspaceIndicatorManager>("Screenspace Indicator Manager");
		Add<Pause>("Pause");
		Add<InactiveUpdate>("Inactive Update");
		Comp<FPSDisplay>(Add<DisplayTime>("Debug Display").gameObject).displayRect = new Rect(10, 235, 100, 30);
		// The object name and the selection layer come from the same loop index. Layer value 0
		// gets "Grave Selection" and layer value 1 gets "Tool Selection".
		for (int i = 0; i < 2; i++) {
			GridSelection selection = Add<GridSelection>(i == 0 ? "Grave Selection" : "Tool Selection");
			selection.layer = (GridSelection.Layer)i;
			selection.defaultColor = Color.white;
			Comp<MeshRenderer>(selection.gameObject).enabled = false;
		}
	}

	// The house west of the grid: its door walks Mr. Jones home to sleep; inside, Mimi's answering machine.
	static void House(DayEndScreen dayEnd)
	{
		GameObject house = Obj("House");
		house.transform.position = new Vector3(-3, 0, 12);
		dayEnd.houseExterior = Child(house, "House Exterior", Vector3.zero);
		MoveToDayEnd home = Comp<MoveToDayEnd>(dayEnd.houseExterior);
		Comp<MeshRenderer>(dayEnd.houseExterior);
		home.normalMaterial = new Material();
		home.swapMaterial = new Material();
		home.squareToGoto = new Vector2(0, 12);
		home.text = "Go inside and sleep until tomorrow?";
		home.door = Child(dayEnd.houseExterior, "Front Door", new Vector3(1.5f, 0, 0)).transform;
		GameObject doorway = Child(dayEnd.houseExterior, "Doorway", new Vector3(1.5f, 1, 0));
		Comp<BoxCollider>(doorway).size = new Vector3(0.5f, 2, 1);
		// The doorway's collider reports to the MoveToDayEnd on its parent exterior. That gives
		// the house a second way to trigger the same sleep prompt.
		Comp<MoveToDayEndCollider>(doorway).moveToDayEndParent = home;
		Comp<CompoundCollider>(doorway);
		dayEnd.houseInterior = Child(house, "House Interior", Vector3.zero);
		GameObject machine = Child(dayEnd.houseInterior, "Answering Machine", Vector3.zero);
		dayEnd.answeringAnim = Anim(machine, AnimClip("blink", 1));
		dayEnd.answeringLight = Comp<SineRendererColor>(Child(machine, "Answering Light", Vector3.zero));
		dayEnd.answeringGlow = Comp<SineRendererColor>(Child(machine, "Answering Glow", Vector3.zero));
		Comp<MeshRenderer>(dayEnd.answeringLight.gameObject);
		Comp<MeshRenderer>(dayEnd.answeringGlow.gameObject);
		// The interior starts hidden along with the answering machine and its lights. The house
		// camera is switched off below, so the scene opens outdoors.
		dayEnd.houseInterior.SetActiveRecursively(false);
		dayEnd.houseCamera = Comp<Camera>(Child(house, "House Camera", new Vector3(0, 2, -3)));
		dayEnd.houseCamera.enabled = false;
	}

	static TutorialStage Stage(string text, float until, string tool, bool special)
	{
		TutorialStage s = new TutorialStage();
		s.name = text;
		s.maximumTime = until;
		s.blockAllToolsButWalkAnd = tool;
		s.specialSquareAllowed = special;
		return s;
	}

	static SpecialTip Tip(string name, string message)
	{
		SpecialTip t = new SpecialTip();
		t.name = name;
		t.message = message;
		t.delay = 0.5f;
		return t;
	}

	// Day 1's tutorial: a stage with text is a popup that Okay moves on from; a stage with none waits for its action.
	static void Tutorial()
	{
		Tutorials t = Add<Tutorials>("Tutorials");
		t.speaker = Comp<AudioSource>(t.gameObject);
		// Stages alternate: each even index carries popup text, and the odd index after it is the
		// empty stage that waits for the action. Index 28 breaks this pattern. It is an empty
		// stage that lasts until hour 18 and is marked as a nudge below. Every index assigned
		// after this array refers to these positions.
		t.stages = new TutorialStage[] {
			Stage("Welcome to your graveyard, Mr. Jones!__Pick the Walk tool, then click on the grass to walk around.", 7.9f, "", false),
			Stage("", 7.9f, "", false),
			Stage("A car is coming up the road. When it stops, click on the family to talk to them.", 8.5f, "", true),
			Stage("", 8.5f, "", true),
			Stage("The family wants you to bury their loved one. Accept the job.", 9, "", true),
			Stage("", 9, "", true),
			Stage("Your jobs are listed on the right. Hold the mouse over one to see what the family likes.", 9, "", true),
			Stage("", 9, "", true),
			Stage("Now dig a grave. Pick up the shovel from the tool bar.", 10, "Shovel", false),
			Stage("", 10, "Shovel", false),
			Stage("Click on an open patch of grass to dig there. A grave takes a few digs.", 10, "Shovel", true),
			Stage("", 10, "Shovel", true),
			Stage("Well dug! Now walk to the headstone box and open it.", 10, "Hand", true),
			Stage("", 10, "Hand", true),
			Stage("Take a Poor Cross out of the box.", 10, "Hand", true),
			Stage("", 10, "Hand", true),
			Stage("Place the headstone at one end of your grave.", 10, "Hand", true),
			Stage("", 10, "Hand", true),
			Stage("Pick up the chisel and click on the headstone to engrave it.", 10, "Chisel", true),
			Stage("", 10, "Chisel", true),
			Stage("Choose the name to engrave. Green, yellow or red shows how the grave's worth suits the price and what they specifically ask for.", 10, "Chisel", true),
			Stage("", 10, "Chisel", true),
			Stage("The hearse is on its way. Talk to the funeral director to start the funeral.", 11, "", true),
			Stage("", 11, "", true),
			Stage("Watch the funeral, then read the family's report.", 11, "", true),
			Stage("", 11, "", true),
			Stage("Families pay more for graves by a path that leads to the road. Lay a path with the Path tool.__After that the afternoon is yours: dig, decorate, and take the next family's job.", 12.5f, "Path", true),
			Stage("", 12.5f, "Path", true),
			Stage("", 18, "", true),
			Stage("When the day's work is done, walk to the front step of your house, or click its door, to go to bed.", 23.9f, "", true),
			Stage("", 23.9f, "", true),
			Stage("", 23.9f, "", true)
		};
		// Only the waiting stages point at something to highlight: the Walk tool, the job pane,
		// the Shovel, the headstone box clone, the Chisel and the Path tool.
		t.stages[1].toolToIndicate = "Walk";
		t.stages[7].toolToIndicate = "jobpane";
		t.stages[9].toolToIndicate = "Shovel";
		t.stages[13].gameObjToIndicate = "Headstone Box(Clone)";
		t.stages[19].toolToIndicate = "Chisel";
		t.stages[27].toolToIndicate = "Path";
		t.stages[28].type = TutorialStageType.NUDGE;
		t.moveAroundIndex = 1;
		t.acceptJobIndex = 5;
		t.stageWhereYouCantDecline = 5;
		t.mouseOverJobPaneIndex = 7;
		t.pickShovelIndex = 9;
		t.finishedDigIndex = 11;
		t.goToGraveDepotIndex = 13;
		t.tookGraveIndex = 15;
		t.placedGraveIndex = 17;
		t.useChiselIndex = 19;
		t.engraveTheOneNameIndex = 21;
		t.laidPathIndex = 27;
		// Three fields share index 28, the nudge stage that lasts until hour 18.
		t.firstNudgeSegment = t.thirdNudgeSegment = t.enterEndDayTutorial = 28;
		t.endTheDayIndex = 30;
		t.clickSleepIndex = 31;
		// The flower, structure, yard and decline stages are all set to NoStage because this
		// tutorial does not include them.
		t.walkIntoYardIndex = t.mustAcceptSecondJobIndex = t.enterDecorationTutorial = t.goToStructureDepotIndex = NoStage;
		t.tookStructureIndex = t.placedStructureIndex = t.goToFlowerDepotIndex = t.tookFlowerIndex = t.placedFlowerIndex = NoStage;
		t.stageWhereYouCantAccept = t.declineJobIndex = NoStage;
		t.walkIntoYardArea = new Rect(1, 2, 14, 12);
		t.tips = new SpecialTip[] {
			Tip("stump", "Felled trees leave room for more graves."),
			Tip("dontchislered", "Names in red pay less than this grave is worth to them: they will not pay for it."),
			Tip("digCash", "You found some money while digging!"),
			Tip("boot", "An old boot! Sell it at the garbage can."),
			Tip("nograve", "There was no grave ready, so the family would not pay."),
			Tip("toocheap", "The grave was not worth the family's lowest price. Decorate graves before their funerals."),
			Tip("cantreach", "The mourners could not reach the grave. Keep a way open to it."),
			Tip("zombiefuneralgoer", "The mourners saw a zombie and paid less."),
			Tip("powerup", "Your tractor is ready: pick the axe to ride it."),
			Tip("magicitem", "Magic items are in your structure box. Every family likes them."),
			Tip("zombie", "A zombie has risen from a grave worth less than at its funeral. Decorate it again to send it home."),
			Tip("gogetcash", "You need more cash: take jobs and bury the dead.")
		};
		t.redgreenyellowExplain = Tex("Red Green Yellow", 256, 64);
		t.storeHelp = "Pick a tab, add items to your cart, then Buy.";
		t.storeHelpRect = new Rect(20, 20, 300, 120);
	}

	// Level fences: each keeps a strip of the east side blocked until its land is bought.
	static void Places()
	{
		for (int i = 0; i < 3; i++) {
			LevelChangingStructure fence = Add<LevelChangingStructure>("Fence " + roman[i]);
			// The fences sit at x = 16, at z = 2, 7 and 12.
			fence.transform.position = new Vector3(16, 0, 2 + 5 * i);
			// The level numbers 1 to 3 match lot.level on the three Lot For Sale square types
			// built in BuildMainAssets.
			fence.levelToChange = i + 1;
			fence.swapUnpassableAtChange = true;
			// The three areas sit side by side in the four columns x = 16 to 19. Their rows are 2
			// to 5, 6 to 10 and 11 to 15, which together reach the top of the 16-row grid.
			fence.unpassableArea = i == 0 ? new Rect(16, 2, 4, 4) : i == 1 ? new Rect(16, 6, 4, 5) : new Rect(16, 11, 4, 5);
			fence.startingObject = Child(fence.gameObject, "Old Fence", Vector3.zero);
			fence.changedObject = Child(fence.gameObject, "Open Gate", Vector3.zero);
			fence.emitter = Sparkle(fence.gameObject, "Fence Dust");
		}
	}
}
