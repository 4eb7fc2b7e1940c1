/*
 * Scene component whose inspector fields hold prefabs, textures, sounds, tutorial indices and
 * tuning numbers. Awake copies them into static fields and InitializeStatics calls on other
 * classes, so code with no scene reference can use them. Start then refreshes stock availability
 * once this object's Awake has filled Stock. OnGUI forwards every GUI pass to Tooltips. Two
 * context menu entries let the editor report grid nulls or trigger a test fireworks show.
 */
using System;

using UnityEngine;

[AddComponentMenu("Abstract/Static Initializer")]
public class StaticInitializer : MonoBehaviour
{


    /// <summary>
    /// This field is optional. If it is left empty, Player initialization and SwitchToPerson are
    /// both skipped.
    /// </summary>
    public GameObject playerCharacter;

    public Representation personRep;
    public Representation tractorRep;

    public Tools toolSettings;

    public AudioClip moneyUpSound;
    public AudioClip moneyDownSound;

    public LithodeCollectorEffect lithodeCollector;

    public AnimationClip mountClip;


    public GUISkin skin;


    //UpNumber prefab
    public UpNumber upNumberPrefab;
    public Texture everythingElse;

    public UnityEngine.Object firework;
    public AudioClip fireworkSound;

    public Texture happyGraphic, unhappyGraphic;
    public Texture zombieGraphic;
    public Texture restoredValueGraphic;


    public Texture perfectLarge;
    public AudioClip perfectFanfare;

    public string cutsceneSkipButton;

    public GUIText subtitleText;

    /// <summary>
    /// Passed to Grid.InitializeStatics together with the grid size, square types and diagonalCost.
    /// </summary>
    public int pathCutoff = 150;

    public int sizeX;
    public int sizeY;
    public Vector2 squareSize;

    public SquareItemType[] squareItemTypes;
    public SquareType[] squareTypes;

    public SquareType normalSquareType;
    public SquareType noItemSquareType;
    public SquareType blockingSquareType;

    public float diagonalCost = 1.5f;

    public Transform gridParent;

    public SquareItemType[] guaranteedFirstDayItems;

    public int stockItemsPerDay = 20;
    public int initialMoney;

    /// <summary>
    /// Each tutorial index is copied into a static field of the class that uses it:
    /// StockedLocation, JobNPC, BuyMenu, Funeral or FuneralNPC.
    /// </summary>
    public int graveBoxTutorialIndex = 4;
    public int pickGraveTutorialIndex = 5;
    public int seeJobTutorialIndex = 7;
    public int deliverymanTutorialIndex = 8;
    public int benchTutorialIndex = 9;
    public int structureBoxTutorialIndex = 12;
    public int pickStructureTutorialIndex = 13;

    public Transform gravePitPrefab;
    public Transform graveMaskPrefab;
    public Transform graveCoverPrefab;

    public GraveStink stinkPrefab;

    public Transform[] coffinPrefabs;

    public Mesh[] graveMeshes;
    public Mesh[] graveMasks;

    public int digsRequired;
    public float graveHappinessPerDay = 0.6f;

    /// <summary>
    /// The four car tiers go to Car.InitializeStatics together with carQueue.
    /// </summary>
    public CarController[] poorCars;
    public CarController[] averageCars;
    public CarController[] richCars;
    public CarController[] sRichCars;

    public CarQueue carQueue;


    public Funeralgoer[] funeralgoers;
    public Funeralgoer priest;

    /// <summary>
    /// Passed to Funeral.InitializeStatics along with the funeralgoers, the priest and the particle
    /// effect.
    /// </summary>
    public float funeralgoerArriveSpacing = 0.8f;
    public float funeralgoerLeaveSpacing = 0.3f;
    public float funeralDuration = 3f;

    public Soulstream funeralParticleEffect;

    public GameObject funeralgoerDustPuff;

    public int firstFuneralTutorialIndex = 18;
    public int firstFuneralNPCTutorialIndex = 19;

    public Transform levelUpdatersParent;

    [ContextMenu("CheckSquares")]
    public void CheckSquares()
    {
        Grid.ReportNulls();
    }

    [ContextMenu("Make a Fireworks Show")]
    public void TestShow()
    {
        Fireworks.CreateShow(30);
    }

    /// <summary>
    /// The direct static assignments here are overwritten by each Awake call, so a second
    /// StaticInitializer in a scene would replace the first one's values. Player setup runs before
    /// SwitchToPerson, which relies on the person and tractor representations passed just before.
    /// </summary>
    public void Awake()
    {
        if (playerCharacter)
        {
            Player.InitializeStatics(playerCharacter, personRep, tractorRep, toolSettings, moneyUpSound, moneyDownSound, lithodeCollector, mountClip);
            Player.SwitchToPerson();
        }

        GraveyardGUI.InitializeStatics(skin);
        GraveyardGUI.everythingElse = everythingElse;

        Fireworks.firework = firework;
        Fireworks.sound = fireworkSound;

        GraveInfo.happyGraphic = happyGraphic;
        GraveInfo.unhappyGraphic = unhappyGraphic;
        GraveInfo.zombieGraphic = zombieGraphic;
        GraveInfo.restoredValueGraphic = restoredValueGraphic;

        FuneralNPC.perfectLarge = perfectLarge;
        FuneralNPC.perfectFanfare = perfectFanfare;

        UpNumber.InitializeStatics(upNumberPrefab);

        Stock.InitializeStatics(stockItemsPerDay, guaranteedFirstDayItems);
        StockedLocation.graveBoxTutorialIndex = graveBoxTutorialIndex;
        StockedLocation.pickGraveTutorialIndex = pickGraveTutorialIndex;
        StockedLocation.structureBoxTutorialIndex = structureBoxTutorialIndex;
        StockedLocation.pickStructureTutorialIndex = pickStructureTutorialIndex;
        JobNPC.tutorialIndex = seeJobTutorialIndex;
        BuyMenu.benchTutorialIndex = benchTutorialIndex;

        // sizeX and sizeY are packed into one IntVector2 for the grid.
        IntVector2 size = new IntVector2(sizeX, sizeY);
        Grid.InitializeStatics(size, squareSize, squareTypes, squareItemTypes, pathCutoff, gridParent,
                               diagonalCost, normalSquareType, noItemSquareType, blockingSquareType);


        Debug.Log("Player");

        Grave.InitializeStatics(gravePitPrefab, graveMaskPrefab, graveCoverPrefab, stinkPrefab,
                                coffinPrefabs, graveMeshes, graveMasks, digsRequired, graveHappinessPerDay);

        Debug.Log("Player");
        Tooltips.InitializeStatics();

        Car.InitializeStatics(poorCars, averageCars, richCars, sRichCars, carQueue);

        Funeral.InitializeStatics(funeralgoers, priest, funeralgoerArriveSpacing, funeralgoerLeaveSpacing,
                                  funeralDuration, funeralParticleEffect, firstFuneralTutorialIndex);

        Funeralgoer.generalDustPuff = funeralgoerDustPuff;

        FuneralNPC.InitializeStatics(firstFuneralNPCTutorialIndex);
    }

    protected void Start()
    {
        // Start runs after this object's Awake, so Stock has already been given its daily count
        // and guaranteed first-day items.
        Stock.UpdateAvailability();
    }

    protected void OnGUI()
    {
        // Tooltips are drawn from this single component on each GUI pass, rather than by every
        // object that sets one.
        Tooltips.OnGUI();
    }


}
