// The host's scenes: what Unity's editor would have saved, built in code with plain values and blank art.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	/// <summary>
	/// Pairs each scene index, 0 to 4, with a display name and the method that builds that scene's
	/// objects.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, "Start Screen", StartScreen);
		Engine.RegisterScene(1, "Title Menu", TitleScreen);
		Engine.RegisterScene(2, "OpeningCutscene", OpeningCutscene);
		Engine.RegisterScene(3, "Main Scene", MainScene);
		Engine.RegisterScene(4, "ClosingCutscene", ClosingCutscene);
	}

	/// <summary>
	/// Created on first read of Skin, then shared, so StartGame and TitleMenu get the same
	/// instance.
	/// </summary>
	static GUISkin skin;

	public static GUISkin Skin
	{
		get
		{
			if (skin == null)
			{
				skin = new GUISkin();
				skin.name = "GraveyardGUI";
			}
			return skin;
		}
	}

	static GameObject Obj(string name)
	{
		return new GameObject(name);
	}

	/// <summary>
	/// Makes a new named GameObject holding one component of type T; AddComponent returns
	/// Component, hence the cast.
	/// </summary>
	static T Add<T>(string name) where T : Component
	{
		return (T)new GameObject(name).AddComponent(typeof(T));
	}

	static Texture2D Tex(string name, int w, int h)
	{
		Texture2D t = new Texture2D(w, h);
		t.name = name;
		return t;
	}

	/// <summary>
	/// The path is relative to Application.dataPath; File.ReadAllText throws if the file is absent.
	/// </summary>
	static TextAsset Text(string file)
	{
		return new TextAsset(File.ReadAllText(Application.dataPath + "/" + file));
	}

	static void MainCamera(Vector3 position, Vector3 euler)
	{
		Camera cam = Add<Camera>("Main Camera");
		cam.transform.position = position;
		// The angles are Euler degrees about x, y and z.
		cam.transform.rotation = Quaternion.Euler(euler.x, euler.y, euler.z);
	}

	static void StartScreen()
	{
		MainCamera(new Vector3(0, 1, -10), Vector3.zero);
		SplashParade parade = Add<SplashParade>("Splash Parade");
		parade.splashGUITex = new GUITexture[3];
		float s = parade.secondsPerSplash;
		// Each splash i fades in over one second from i*s, and out over one second from i*s+s,
		// with times counted from its FadeAlpha's Awake. With s of 2, splash 1 fades in from 2 to
		// 3 seconds and out from 4 to 5.
		for (int i = 0; i < parade.splashGUITex.Length; i++) {
			parade.splashGUITex[i] = Add<GUITexture>("Splash " + i);
			Comp<FadeAlpha>(parade.splashGUITex[i].gameObject).alphaTimes = new FadeAlpha.AlphaTime[] { Window(i * s, i * s + 1, 0, 1), Window(i * s + s, i * s + s + 1, 1, 0) };
		}
		parade.blackScreenFader = Add<FadeAlpha>("Black Screen");
		parade.blackScreenFader.gameObject.AddComponent(typeof(GUITexture));
		// A default AlphaTime ends at 0 with endAlpha 0, so FadeAlpha shows the black screen fully
		// transparent from the first frame.
		parade.blackScreenFader.alphaTimes = new FadeAlpha.AlphaTime[] { new FadeAlpha.AlphaTime() };
		parade.copyright = Add<FadeAlphaText>("Copyright");
		((GUIText)parade.copyright.GetComponent(typeof(GUIText))).text = "(c) Mr. Jones' Graveyard Shift";
		parade.copyright.alphaTimes = new FadeAlpha.AlphaTime[] { Window(1, 4, 0, 1) };
		parade.startButton = Add<EmitParticlesMouseOver>("Start Button Sparkles");
		parade.startButton.particleEmitter.emit = false;
		parade.startButton.particleEmitter.minEmission = 20;
		// The sparkle area and the start button share one rectangle, so hovering the button makes
		// it sparkle.
		parade.startButton.screenArea = new Rect(412, 600, 200, 60);
		StartGame start = Add<StartGame>("Start Game");
		start.graveyardGUI = Skin;
		start.startButtonPosition = new Rect(412, 600, 200, 60);
	}

	static FadeAlpha.AlphaTime Window(float start, float end, float startAlpha, float endAlpha)
	{
		FadeAlpha.AlphaTime w = new FadeAlpha.AlphaTime();
		w.startTime = start;
		w.endTime = end;
		w.startAlpha = startAlpha;
		w.endAlpha = endAlpha;
		return w;
	}

	static void TitleScreen()
	{
		MainCamera(new Vector3(0, 1, -10), Vector3.zero);
		SimpleStartFade fade = Add<SimpleStartFade>("Fade In");
		fade.blackness = (GUITexture)fade.gameObject.AddComponent(typeof(GUITexture));
		fade.blackness.color = Color.black;
		fade.fadeInOverSeconds = 1f;

		Difficulty difficulty = Add<Difficulty>("Difficulty");
		difficulty.difficultyDefinitions = new DifficultyDef[] {
			Def("Easy", 2500, 1.5f, 0.5f, 1.2f, Tex("Bronze Medal", 64, 64)),
			Def("Normal", 1500, 1f, 1f, 1f, Tex("Silver Medal", 64, 64)),
			Def("Hard", 1000, 0.75f, 1.5f, 0.8f, Tex("Gold Medal", 64, 64))
		};
		// 1 matches the position of Normal in the array above.
		difficulty.difficulty = 1;

		EndgameManager endgame = Add<EndgameManager>("EndgameManager");
		endgame.newspaper = Tex("Newspaper", 700, 500);
		endgame.displayStats = true;
		endgame.width = 700;
		endgame.height = 500;

		TitleMenu menu = Add<TitleMenu>("Title Menu");
		menu.graveyardGUI = Skin;
		menu.credits = Text("credits.txt");
		menu.pleaseWaitGraphic = Tex("Please Wait", 574, 296);
		menu.creditStyle = new GUIStyle();
		menu.creditStyle.name = "credits";
		menu.maxNameLength = 20;
	}

	/// <summary>
	/// Only the name, cash, the three multipliers and the medal vary; every other bonus and limit
	/// is the same for all difficulties.
	/// </summary>
	static DifficultyDef Def(string name, int cash, float repUp, float repDown, float markup, Texture medal)
	{
		DifficultyDef d = new DifficultyDef();
		d.name = name;
		d.startingCash = cash;
		d.repUpMultiplier = repUp;
		d.repDownMultiplier = repDown;
		d.markupMultiplier = markup;
		d.likeBonus = 0.1f;
		d.dislikeBonus = 0.1f;
		d.resellValue = 0.5f;
		d.pathBonus = 0.1f;
		d.spaceBonus = 0.1f;
		d.perfectBonus = 0.2f;
		d.sawZombiePercentage = 0.5f;
		d.maxConcurrentJobs = 4;
		d.medalGraphic = medal;
		return d;
	}

	static void OpeningCutscene()
	{
		MainCamera(new Vector3(0, 5, -10), new Vector3(20, 0, 0));
		DollyZoom dolly = Comp<DollyZoom>(Camera.main.gameObject);
		dolly.dollyToThisPoint = Obj("Dolly Target").transform;
		dolly.dollyToThisPoint.position = new Vector3(0, 2, -4);
		// Dolly and zoom share the same 4 seconds.
		dolly.dollyOverSeconds = dolly.zoomOverSeconds = 4;
		dolly.zoomToThisAngle = 30;
		Comp<HelicopterBlade>(Child(Obj("Helicopter"), "Rotor", Vector3.up)).turningRate = 720;
		GameObject load = Obj("Opening Cutscene");
		// The object is kept inactive so LoadLevelOnAwake's Awake runs only when SwitchOn
		// activates it, after dollyOverSeconds.
		load.AddComponent(typeof(LoadLevelOnAwake));
		load.active = false;
		// The coroutine runs on the dolly component, so it stops if that camera object is
		// destroyed first.
		dolly.StartCoroutine(SwitchOn(load, dolly.dollyOverSeconds));
	}

	// The cutscene's animation: switches the object on once the dolly has ended.
	static IEnumerator SwitchOn(GameObject g, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		g.active = true;
	}

	// The trophy shelf: one trophy per prize, named as the prize (EndgameManager shows those won).
	static void ClosingCutscene()
	{
		MainCamera(new Vector3(0, 5, -10), new Vector3(20, 0, 0));
		EndgameTrophyManager shelf = Add<EndgameTrophyManager>("EndgameTrophyManager");
		string[] prizes = { "Tractor", "Magic Item Set", "ZomB-Gone" };
		shelf.trophies = new GameObject[prizes.Length];
		for (int i = 0; i < prizes.Length; i++) {
			// Trophies sit at x of -2, 0 and 2, one unit up, as children of the shelf.
			shelf.trophies[i] = Child(shelf.gameObject, prizes[i], new Vector3(2 * i - 2, 1, 0));
			Comp<MeshRenderer>(shelf.trophies[i]);
		}
	}
}
