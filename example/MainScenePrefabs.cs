// The host's assets for scene 3: the prefabs its inspector values point at, blank art. Built once and kept, as Unity's
// assets outlive scene loads (Stock keys its counts by the item types), and built again after Engine.Reset.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Every static below is assigned in BuildMainAssets. MainScene checks grass alone to decide
	/// whether the whole set needs building.
	/// </summary>
	static SquareType grass, gravel, blocked, frontStep;
	static SquareType[] lots, squareTypes;
	static SquareItemType poorCross, granite, angel, familyPlot, bench, lampPost, statue, urn, daisies, roses, lilies, oak, pine, boot;
	static SquareItemType headstoneBox, structureBox, flowerBox, garbageCan, deliveryNPC, funeralNPC, bossFuneralNPC, bossNPC, endgameNPC;
	/// <summary>
	/// receptacles, jobNPCs and itemTypes are built as arrays. itemTypes is the full list handed to
	/// StaticInitializer.squareItemTypes.
	/// </summary>
	static SquareItemType[] receptacles, jobNPCs, itemTypes;
	static CarController[] poorCars, averageCars, richCars, sRichCars;
	static CarController hearse, deliveryVan, bossCarriage;
	static Funeralgoer[] mourners;
	static Funeralgoer priest;
	static Transform gravePit, graveMask, graveCover, lithodeShard;
	static Transform[] coffins;
	static Mesh[] graveMeshes, graveMasks;
	static GraveStink stink;
	static Soulstream soulstream;
	static UpNumber upNumber;
	static GameObject dustPuff, firework, groundEffect, zombieExplosion, coinsModel, bootModel;
	static Zombie[] zombies;
	static GhostMovement wimpyGhost, motherGhost;

	static AudioClip Clip(string name, float length)
	{
		return new AudioClip(name, length);
	}

	static AnimationClip AnimClip(string name, float length)
	{
		return new AnimationClip(name, length);
	}

	static T Comp<T>(GameObject g) where T : Component
	{
		// AddComponent is called with the type object, and its result is cast back to T.
		return (T)g.AddComponent(typeof(T));
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		// The position is set as local after parenting, so it is an offset from the parent rather
		// than a world position.
		g.transform.localPosition = localPosition;
		return g;
	}

	static Animation Anim(GameObject g, params AnimationClip[] clips)
	{
		Animation a = Comp<Animation>(g);
		// The first clip becomes the default one, so at least one clip must be passed; an empty
		// list would fail on clips[0].
		a.clip = clips[0];
		a.clips = clips;
		return a;
	}

	static GameObject Effect(string name, float life)
	{
		GameObject g = Engine.NewPrefab(name);
		// Every effect prefab starts with emission off and carries a DestroyAfterTime set to the
		// given lifetime in seconds.
		Comp<ParticleEmitter>(g).emit = false;
		Comp<DestroyAfterTime>(g).lifeTime = life;
		return g;
	}

	static T Model<T>(string name) where T : Component
	{
		GameObject g = Engine.NewPrefab(name);
		// Every model gets a MeshRenderer before the requested component, and the method returns
		// that requested component.
		Comp<MeshRenderer>(g);
		return Comp<T>(g);
	}

	static SquareType SqType(string name, bool passable, bool items, string description)
	{
		SquareType t = Model<SquareType>(name);
		t.shortName = t.fullName = name;
		t.description = description;
		t.passable = passable;
		t.canContainItems = items;
		t.icon = Tex(name, 64, 64);
		// The collider is one unit square and 0.1 high, matching the one-unit grid squares
		// MainScene sets up.
		Comp<BoxCollider>(t.gameObject).size = new Vector3(1, 0.1f, 1);
		return t;
	}

	static SquareItemType Item(string name, StockCategory category, int cost, int wealth, int start, string description)
	{
		SquareItemType t = Model<SquareItemType>(name);
		t.shortName = t.fullName = name;
		t.description = description;
		t.likeDescription = "They would love the " + name.ToLower() + ".";
		t.dislikeDescription = "They could not bear the " + name.ToLower() + ".";
		t.category = category;
		t.cost = cost;
		t.wealthLevel = wealth;
		t.startAmount = start;
		// Items in the None category get zero availability and are not collectible. Later code
		// overrides this for the boot, and sets the urn's availability to 0 even though it is a
		// Structure.
		t.availability = category == StockCategory.None ? 0 : 10;
		t.collectible = category != StockCategory.None;
		t.icon = Tex(name, 64, 64);
		return t;
	}

	static SquareItemType Special(string name, string description)
	{
		// Special items cost nothing, have wealth level -1, start with none in stock, and sit in
		// the None category.
		SquareItemType t = Item(name, StockCategory.None, 0, -1, 0, description);
		t.special = true;
		return t;
	}

	static SquareItemType Npc(string name, JobNPC.Offer offer)
	{
		SquareItemType t = Special(name, "Talk to them.");
		// NPCs are marked as not saved. FuneralDirector below does the same.
		t.saved = false;
		Comp<JobNPC>(t.gameObject).offer = offer;
		Comp<CameraFacingBillboard>(Child(t.gameObject, "Talk Label", new Vector3(0, 2.2f, 0)));
		return t;
	}

	static SquareItemType FuneralDirector(string name)
	{
		SquareItemType t = Special(name, "The funeral director. Talk to him to start the funeral.");
		t.saved = false;
		Comp<FuneralNPC>(t.gameObject);
		Comp<FaceCamera>(Child(t.gameObject, "Talk Label", new Vector3(0, 2.2f, 0)));
		return t;
	}

	static SquareItemType StockBox(string name, StockCategory category)
	{
		// The description is built from the enum's text. For example, Headstone gives "Your
		// headstones are kept here."
		SquareItemType t = Special(name, "Your " + category.ToString().ToLower() + "s are kept here.");
		StockedLocation box = Comp<StockedLocation>(t.gameObject);
		box.category = category;
		box.clip = AnimClip("open", 0.5f);
		box.anim = Anim(t.gameObject, box.clip);
		box.soundIfEmpty = Clip("empty box", 0.5f);
		Trigger(t.gameObject, 3);
		return t;
	}

	static void Trigger(GameObject g, float size)
	{
		BoxCollider c = Comp<BoxCollider>(g);
		c.isTrigger = true;
		// The box is size by size across and 2 high, and its centre is lifted by 1, so it spans
		// from the ground up to height 2.
		c.size = new Vector3(size, 2, size);
		c.center = new Vector3(0, 1, 0);
	}

	static SquareItemType Tree(string name)
	{
		// Trees use the None category, so, like other specials, they have no availability and are
		// not collectible. Their TreeEffect gets a 1.5-second fall clip.
		SquareItemType t = Item(name, StockCategory.None, 0, -1, 0, "A tree. The axe can fell it.");
		Comp<TreeEffect>(t.gameObject).fallSound = Clip("tree falls", 1.5f);
		return t;
	}

	static CarController CarPrefab(string name)
	{
		return Model<CarController>(name);
	}

	static Funeralgoer Mourner(string name, int jobType)
	{
		Funeralgoer f = Model<Funeralgoer>(name);
		f.jobType = jobType;
		return f;
	}

	static T Solid<T>(string name) where T : Component
	{
		T c = Model<T>(name);
		// The collider's centre is raised one unit. Its size is left as the BoxCollider creates
		// it.
		Comp<BoxCollider>(c.gameObject).center = new Vector3(0, 1, 0);
		return c;
	}

	static Transform Shaped(string name)
	{
		GameObject g = Engine.NewPrefab(name);
		Comp<MeshFilter>(g);
		Comp<MeshRenderer>(g);
		return g.transform;
	}

	static Mesh[] Meshes(string name, int count)
	{
		Mesh[] meshes = new Mesh[count];
		for (int i = 0; i < count; i++) {
			meshes[i] = new Mesh();
			// Mesh names are numbered from 1. For example, Meshes("Grave Pit", 3) gives "Grave Pit
			// 1" to "Grave Pit 3".
			meshes[i].name = name + " " + (i + 1);
		}
		return meshes;
	}

	static void BuildMainAssets()
	{
		grass = SqType("Grass", true, true, "Soft green grass, fit for a grave.");
		gravel = SqType("Gravel", true, false, "The gravel by the gate. Nothing can be put on it.");
		blocked = SqType("Rocks", false, false, "Rocks and brambles. Nobody gets through here.");
		// frontStep is impassable and holds no items. It is flagged special and carries the
		// EndDaySpot prompt.
		frontStep = SqType("Front Step", false, false, "The step of Mr. Jones' house. Go to sleep here to end the day.");
		frontStep.special = true;
		Comp<EndDaySpot>(frontStep.gameObject).text = "Go to bed and end the day?";
		lots = new SquareType[3];
		for (int i = 0; i < lots.Length; i++) {
			lots[i] = SqType("Lot For Sale " + roman[i], false, false, "More land for the graveyard, for sale once your reputation is high enough.");
			lots[i].special = true;
			ExpansionBuyPoint lot = Comp<ExpansionBuyPoint>(lots[i].gameObject);
			lot.level = i + 1;
			// Land prices rise by 1000 per lot: 1000, 2000 and 3000. Both prompt texts embed the
			// price, for example "Buy this land for $1000?".
			lot.cost = 1000 * (i + 1);
			lot.textCanAfford = "Buy this land for $" + lot.cost + "?";
			lot.textCantAfford = "This land costs $" + lot.cost + ". You need more reputation or cash to buy it.";
			// Each lot's typeWithoutSpecial is set to grass.
			lot.typeWithoutSpecial = grass;
			lot.emitter = Comp<ParticleEmitter>(lots[i].gameObject);
			lot.glow = Child(lots[i].gameObject, "Glow", Vector3.up);
		}
		// frontStep and all three lots are in this list alongside the plain grass, gravel and
		// rocks types.
		squareTypes = new SquareType[] { grass, gravel, blocked, frontStep, lots[0], lots[1], lots[2] };

		poorCross = Item("Poor Cross", StockCategory.Headstone, 30, 0, 3, "A plain wooden cross.");
		granite = Item("Granite Headstone", StockCategory.Headstone, 100, 1, 0, "A sturdy grey headstone.");
		angel = Item("Marble Angel", StockCategory.Headstone, 250, 2, 0, "A weeping angel in white marble.");
		familyPlot = Item("Family Plot", StockCategory.Headstone, 600, 3, 0, "A grand tomb with an iron fence around its grave.");
		SpecialHeadstoneFence fence = Comp<SpecialHeadstoneFence>(familyPlot.gameObject);
		fence.fence = Child(familyPlot.gameObject, "Iron Fence", Vector3.zero);
		Comp<MeshRenderer>(fence.fence);
		bench = Item("Bench", StockCategory.Structure, 20, -1, 1, "Somewhere for the family to sit.");
		lampPost = Item("Lamp Post", StockCategory.Structure, 60, -2, 0, "Lights the way at night.");
		statue = Item("Stone Statue", StockCategory.Structure, 200, 2, 0, "A solemn statue.");
		urn = Item("Enchanted Urn", StockCategory.Structure, 50, -1, 0, "A magic urn. Every family likes it.");
		// The urn has availability 0, and the Magic Item Set prize in MainScene lists it as the
		// only item in its magic set.
		urn.magic = true;
		urn.magicMultiplier = 0.5f;
		urn.availability = 0;
		daisies = Item("Daisies", StockCategory.Flower, 5, -1, 4, "Cheerful little daisies.");
		roses = Item("Roses", StockCategory.Flower, 15, -2, 0, "Red roses.");
		lilies = Item("Lilies", StockCategory.Flower, 40, 3, 0, "White lilies, for the finest graves.");
		oak = Tree("Oak Tree");
		pine = Tree("Pine Tree");
		boot = Item("Old Boot", StockCategory.None, 2, -1, 0, "An old boot, dug out of the ground.");
		// The boot is in the None category, which Item makes non-collectible, so collectible has
		// to be switched back on here.
		boot.collectible = true;

		headstoneBox = StockBox("Headstone Box", StockCategory.Headstone);
		structureBox = StockBox("Structure Box", StockCategory.Structure);
		flowerBox = StockBox("Flower Box", StockCategory.Flower);
		garbageCan = Special("Garbage Can", "Sell what you hold here for part of its price.");
		Garbage garbage = Comp<Garbage>(garbageCan.gameObject);
		garbage.clip = AnimClip("lid", 0.5f);
		garbage.anim = Anim(garbageCan.gameObject, garbage.clip);
		Trigger(garbageCan.gameObject, 3);
		receptacles = new SquareItemType[3];
		for (int i = 0; i < receptacles.Length; i++) {
			receptacles[i] = Special("Lithode Receptacle " + roman[i], "Lithode crystals placed here open the monument behind it.");
			BossStructureLithodeSpot spot = Comp<BossStructureLithodeSpot>(receptacles[i].gameObject);
			// bossIndex i links each receptacle to the mausoleum and boss job built at the same
			// index in Bosses.
			spot.bossIndex = i;
			spot.soundForLithodePlacement = Clip("lithodes placed", 1);
		}

		jobNPCs = new SquareItemType[] { Npc("Grieving Family", JobNPC.Offer.Job), Npc("Widow", JobNPC.Offer.Job) };
		bossNPC = Npc("Mysterious Stranger", JobNPC.Offer.Boss);
		endgameNPC = Npc("Town Mayor", JobNPC.Offer.Endgame);
		deliveryNPC = Npc("Bingo the Delivery Man", JobNPC.Offer.Delivery);
		funeralNPC = FuneralDirector("Funeral Director");
		bossFuneralNPC = FuneralDirector("Solemn Undertaker");
		// Every item type built above appears in this list, including the NPCs, boxes and
		// receptacles.
		itemTypes = new SquareItemType[] { poorCross, granite, angel, familyPlot, bench, lampPost, statue, urn, daisies, roses, lilies, oak, pine, boot,
			headstoneBox, structureBox, flowerBox, garbageCan, receptacles[0], receptacles[1], receptacles[2],
			jobNPCs[0], jobNPCs[1], bossNPC, endgameNPC, deliveryNPC, funeralNPC, bossFuneralNPC };

		poorCars = new CarController[] { CarPrefab("Old Banger") };
		averageCars = new CarController[] { CarPrefab("Family Sedan") };
		richCars = new CarController[] { CarPrefab("Limousine") };
		sRichCars = new CarController[] { CarPrefab("Golden Limousine") };
		hearse = CarPrefab("Hearse");
		deliveryVan = CarPrefab("Delivery Van");
		bossCarriage = CarPrefab("Black Carriage");
		// The Gentleman and the Duchess have job types 2 and 3. The other mourners and the priest
		// have -1.
		mourners = new Funeralgoer[] { Mourner("Mourner", -1), Mourner("Old Aunt", -1), Mourner("Gentleman", 2), Mourner("Duchess", 3) };
		priest = Mourner("Priest", -1);
		soulstream = Model<Soulstream>("Soulstream");
		dustPuff = Effect("Dust Puff", 1);
		firework = Effect("Firework", 3);
		zombieExplosion = Effect("Zombie Explosion", 2);
		groundEffect = Effect("Flower Pop", 2);
		Comp<Rigidbody>(groundEffect);
		coinsModel = Engine.NewPrefab("Coins");
		bootModel = Engine.NewPrefab("Old Boot Model");
		upNumber = Engine.NewPrefab("Up Number").AddComponent<UpNumber>();
		stink = Engine.NewPrefab("Grave Stink").AddComponent<GraveStink>();

		// One count sizes both mesh arrays. MainScene derives digsRequired from
		// graveMeshes.Length, so changing this value changes the number of digs per grave.
		int digs = 3;
		gravePit = Shaped("Grave Pit");
		Comp<BoxCollider>(gravePit.gameObject).size = new Vector3(1, 0.2f, 2);
		Comp<GraveInfo>(gravePit.gameObject);
		graveMask = Shaped("Grave Mask");
		graveCover = Shaped("Grave Cover");
		graveMeshes = Meshes("Grave Pit", digs);
		graveMasks = Meshes("Grave Mask", digs);
		coffins = new Transform[2];
		string[] coffinNames = { "Pine Coffin", "Mahogany Coffin" };
		for (int i = 0; i < coffins.Length; i++) {
			CoffinFall fall = Model<CoffinFall>(coffinNames[i]);
			fall.landSound = Clip("coffin lands", 0.8f);
			coffins[i] = fall.transform;
		}

		zombies = new Zombie[] { Solid<Zombie>("Zombie"), Solid<Zombie>("Zombie Lady") };
		wimpyGhost = Solid<GhostMovement>("Wimpy Ghost");
		motherGhost = Solid<GhostMovement>("Mother Ghost");
		motherGhost.transform.position = new Vector3(10, 0, 19);
		motherGhost.speed = 2.5f;

		GameObject shardRoot = Engine.NewPrefab("Lithode Shard");
		lithodeShard = shardRoot.transform;
		GameObject crystal = Child(shardRoot, "Shard", Vector3.zero);
		Comp<MeshRenderer>(crystal);
		Shard shard = Comp<Shard>(crystal);
		// The Shard lives on the child crystal, and parentObject points back to the prefab root,
		// which is what lithodeShard holds.
		shard.parentObject = shardRoot;
		shard.pickupClip = Clip("lithode pickup", 0.5f);
		shard.flip_settleAnim = AnimClip("flip_settle", 0.5f);
		shard.liftAnim = AnimClip("lift", 0.5f);
		shard.hoverAnim = AnimClip("hover", 1);
		shard.anim = Anim(crystal, shard.flip_settleAnim, shard.liftAnim, shard.hoverAnim);
		Trigger(crystal, 0.8f);
		LithodeParticleAttractor sparkle = Engine.NewPrefab("Lithode Sparkle").AddComponent<LithodeParticleAttractor>();
		sparkle.screenPointOfLithodeStorage = new Vector3(150, 60, 0);
		sparkle.speed = 15;
		sparkle.particleEmitter.emit = false;
		// The emitter's maxEnergy and the DestroyAfterTime lifetime are both 30.
		sparkle.particleEmitter.maxEnergy = 30;
		Comp<DestroyAfterTime>(sparkle.gameObject).lifeTime = 30;
		shard.particleSystemPrefab = sparkle.particleEmitter;
	}
}
