/*
 * Runs an end-of-day report. The player deposits part of Player.money toward the next gift on a
 * list, watches an animated thermometer fill, buys each gift the savings cover, and may then hear
 * a recorded message. Show pauses time, swaps in the house interior, resets the per-day flags and
 * then waits on the static finished flag. OnGUI draws the report while showing is set, and
 * FixedUpdate animates the thermometer. The Start Next Day button launches MimiSpeak, which sets
 * finished when its clip ends; Skip or Escape also sets finished. Hide is a separate call that
 * restores the scene and counts days without a gift, and the savings, gift index and gift-free day
 * count go through SaveToXml and LoadFromXml.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Xml;

/// <summary>
/// Handles the display of things to buy at the end of each day and tallies with the total obtained from 
/// jobs and other money sources.
/// 
/// This is a singleton. Only one DayEndScreen can exist at a time, and you can show it by just calling 
/// DayEndScreen.Show, which sets up and reuses the only instance you'll ever need.
/// </summary>
[AddComponentMenu("Game Controllers/DayEndScreen")]
public class DayEndScreen : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and used by every static member, so none of them works before that
	/// Awake has run.
	/// </summary>
	private static DayEndScreen instance;
	/// <summary>
	/// Opacity of the report panel, applied through GUI.color; FadeInReport raises it and
	/// FadeOutReport lowers it in steps of 0.05 per frame.
	/// </summary>
	private static float alpha = 0;
	/// <summary>
	/// OnGUI draws the report only while this is true; Show sets it and Hide clears it.
	/// </summary>
	private static bool showing = false;
	/// <summary>
	/// Becomes true when the player skips or when MimiSpeak finishes, and that releases the wait
	/// loop at the end of Show.
	/// </summary>
	private static bool finished = false;
	private static bool skipButtonEnabled = false;

	/// <summary>
	/// Gift list in purchase order; currentReward indexes it and equals rewards.Length once every
	/// gift is bought.
	/// </summary>
	public Reward[] rewards;
	private int currentReward;

	public GameObject houseExterior, houseInterior;
	public Camera houseCamera;

	private Camera mainCamera;
	
	/// <summary>
	/// Range of the deposit slider, given as fractions of Player.money; daysBetweenNags sets how
	/// many gift-free days pass between nag clips.
	/// </summary>
	public float minPercentPerDay, maxPercentPerDay = 0.5f, daysBetweenNags;
	public float defaultSliderPosition = 0.25f;

	private float mimiSlide;
	/// <summary>
	/// Size of the centred report panel; height also scales the thermometer fill.
	/// </summary>
	public int width, height;
	public GUIStyle backgroundStyle, prizeWell, prizeWellCurrent, thermometerBG, thermometerFill, headers, items, buyButton;
	public GUIStyle descripText, cashStyle, depositButton, prizeMatrixStyle, lockStyle;
	
	public int costLabelOffset;
	public Texture reportTitleGraphic;
	public Texture mimiHappyHeadGraphic, mimiUnhappyHeadGraphic;
	public Texture starShineGraphic, checkmark, lotForSaleIcon;
	
	/// <summary>
	/// Indexed by a reward's lockLevel minus one, so lock levels count from 1.
	/// </summary>
	public Texture[] lockGraphics;

	public AudioClip buyButtonAppears;
	public AudioClip buyButtonPressed;
	public AudioClip thermometerTick;
	public SubbedAudioClip[] nagClips;
	public float ansaphoneDelay = 4;
	public float pauseBeforeReport = 3;

	public Animation answeringAnim;
	public SineRendererColor answeringLight, answeringGlow;
	
	/// <summary>
	/// Writes one empty dayEndProgress element with the savings, gift index and gift-free day count
	/// as attributes; LoadFromXml reads the same three names.
	/// </summary>
	public static void SaveToXml(XmlWriter writer) {
		writer.WriteStartElement("dayEndProgress");
		writer.WriteStartAttribute("thermoCash");
		writer.WriteValue(instance.thermoCash);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("currentReward");
		writer.WriteValue(instance.currentReward);
		writer.WriteEndAttribute();
		writer.WriteStartAttribute("giftlessDays");
		writer.WriteValue(instance.giftlessDays);
		writer.WriteEndAttribute();
		writer.WriteEndElement();
	}
	
	/// <summary>
	/// The reader must be positioned on the dayEndProgress element; any other element only logs an
	/// error and leaves the reader where it is.
	/// </summary>
	public static void LoadFromXml(XmlReader reader) {
		if (reader.LocalName != "dayEndProgress") {
			Debug.LogError("bad Xml State near dayEndProgress");
			return;
		}
		
		// int.Parse throws when an attribute is missing or isn't numeric, so a partial save stops
		// the load here.
		instance.thermoCash = int.Parse(reader.GetAttribute("thermoCash"));
		instance.currentReward = int.Parse(reader.GetAttribute("currentReward"));
		instance.giftlessDays = int.Parse(reader.GetAttribute("giftlessDays"));
		
		// Moves the reader past this element so the caller goes on with the next node.
		reader.Read();
	}


	/// <summary>
	/// Savings toward the current gift, including today's deposit once StartTally runs; a purchase
	/// lowers it by the gift's cost.
	/// </summary>
	public int thermoCash;
	/// <summary>
	/// Slider position as a fraction of Player.money, kept between minPercentPerDay and
	/// maxPercentPerDay.
	/// </summary>
	private float sliderValue;
	/// <summary>
	/// thermoDisplayCash is the animated amount the thermometer shows, thermoProgress is that
	/// amount divided by the current cost, and cashToday is the part of today's deposit the
	/// animation hasn't yet counted.
	/// </summary>
	private float thermoDisplayCash, thermoProgress, cashToday;

	// goes up for every day a player doesn't buy something
	private int giftlessDays;
	
	// bools that drive when the next stage happens
	private bool buyPause = false;
	/// <summary>
	/// Set once the thermometer has caught up or the next gift is locked; together with a false
	/// BuyPause it reveals Start Next Day and stops the tick sound.
	/// </summary>
	private bool doneTally = false;
	private bool hasSelectedAmount = false;
	/// <summary>
	/// Chooses the happy clip in MimiSpeak and stops Hide from counting the day as gift-free.
	/// </summary>
	private bool boughtAGift = false;
	private bool clickedStartNextDay = false;

	private Texture mimiHeadGraphic;
	public string skipString = "Skip (ESC)";

	/// <summary>
	/// In theory can only ever be called by being directly called by Mimi's answering machine
	/// fades in the report after a short pause
	/// waits until the screen is finished
	/// </summary>
	public static IEnumerator Show() {
		// Every flag below is reset here, so a second Show on a later day starts with no deposit,
		// no purchase and no tally.
		InterfaceStates.SetAndPush(InterfaceState.DAYENDSCREEN);

		TimeManager.Pause();
		showing = true;
		finished = false;
		instance.houseExterior.SetActiveRecursively(false);
		instance.houseInterior.SetActiveRecursively(true);
		instance.houseCamera.enabled = true;
		instance.mainCamera.enabled = false;
		instance.answeringAnim.Stop();
		instance.answeringLight.Reset();
		instance.answeringGlow.Reset();
		instance.answeringGlow.enabled = false;
		instance.answeringLight.enabled = false;
		instance.clickedStartNextDay = false;
		instance.hasSelectedAmount = false;
		instance.boughtAGift = false;
		instance.doneTally = false;
		instance.buyPause = false;
		// The thermometer starts from the saved total, so earlier days' savings appear at once and
		// only new deposits animate.
		instance.thermoDisplayCash = instance.thermoCash;
		instance.sliderValue = instance.defaultSliderPosition;
		instance.mimiSlide = 0;
		
		yield return instance.StartCoroutine( FadeInReport() );
		
		// Returns only after finished is set by a skip or by the end of MimiSpeak; Hide is not
		// called from here.
		while(!finished) {
			yield return 0;
		}
	}
	
	private static IEnumerator FadeInReport() {
		alpha = 0;
		
		// The skip control is live during the opening pause and stays live until a deposit is
		// made.
		skipButtonEnabled = true;
		yield return instance.StartCoroutine( WaitForSecondsSkippable(instance.pauseBeforeReport) );
		
		if (finished) {
			yield break;
		}
		
		// At 0.05 per frame the panel is fully opaque after about 20 frames; a skip mid-fade stops
		// it at its current opacity.
		while (alpha < 1 && !finished) {
			alpha += 0.05f;
			yield return 1;
		}
	}

	private static IEnumerator FadeOutReport() {
		while (alpha > 0 ) {
			alpha -= 0.05f;
			yield return 1;
		}
	}

	/// <summary>
	/// Uses Time.time and polls each frame, so setting finished ends the wait early.
	/// </summary>
	private static IEnumerator WaitForSecondsSkippable(float seconds) {
		float a = Time.time;
		while (Time.time < a + seconds && !finished) {
			yield return 1;
		}
	}

	public static bool LastGiftBought {
		get { 
			return instance.currentReward == instance.rewards.Length;
		}
	}
	
	/// <summary>
	/// Hides the Day End Screen.
	/// Called when you press start day.
	/// </summary>
    public static void Hide()
    {
		InterfaceStates.Pop();

		showing = false;
		// A day counts as gift-free only when nothing was bought during this showing; BuyNextItem
		// sets giftlessDays back to 0.
		if (!instance.boughtAGift) {
			instance.giftlessDays++;
		}
		SubbedAudioManager.PrematureStop();
		
		instance.houseExterior.SetActiveRecursively(true);
		instance.houseInterior.SetActiveRecursively(false);
		instance.houseCamera.enabled = false;
		instance.mainCamera.enabled = true;
		instance.mimiSlide = 0;
		
		TimeManager.UnPause();
    }

	public bool BuyPause {
		get {
			return buyPause;
		}
		set {
			buyPause = value;
			// Only turning the pause on triggers the effects; BuyNextItem turns it off without any
			// effect.
			if (buyPause) {
				Fireworks.CreateShow(5);
				AudioSource.PlayClipAtPoint(buyButtonAppears, Vector3.zero);
			}
		}
	}

    // Use this for initialization
    protected void Awake()
    {
        // A duplicate keeps its own camera reference but never becomes the instance the static
        // methods use.
        if (instance)
        {
            Debug.LogError("Duplicate DayEndScreen. Please remove one from the scene");
        }
        else
        {
            instance = this;
        }

    	// Camera.main is captured here, while the house camera is still disabled, so Hide can
    	// switch back to it.
    	mainCamera = Camera.main;
    }
	
	/// <summary>
	/// This is the construction coroutine that takes time to happen
	/// </summary>
	IEnumerator MimiSpeak() {
		// pick a clip!
		SubbedAudioClip c = null;
		// BuyNextItem has already advanced currentReward, so the clip belongs to the gift just
		// bought.
		if (boughtAGift) {
			c = rewards[currentReward - 1].clip;
			mimiHeadGraphic = mimiHappyHeadGraphic;
		} else if (DayEndScreen.instance.giftlessDays % daysBetweenNags == 0 && DayEndScreen.instance.giftlessDays > 0) {
			mimiHeadGraphic = mimiUnhappyHeadGraphic;
			c = nagClips[Randomx.Index(nagClips)];
		}	
	
		// The report fades out whether or not a clip plays; with no clip, finished is set at once.
		StartCoroutine( FadeOutReport() );

		if (c != null) {
			SubbedAudioManager.Play(c);

			answeringAnim.Play();
			answeringGlow.enabled = true;
			answeringLight.enabled = true;
			StartCoroutine(MimiHead());
			// Waits for the full clip length; MimiHead runs beside this and slides the head in
			// after ansaphoneDelay.
			yield return new WaitForSeconds(c.audioClip.length);
			answeringAnim.Stop();
		}
		
		// This is what ends the wait inside Show.
		finished = true;
	}
	
	public IEnumerator MimiHead() {
		// Because finished is also set when the clip ends, a clip shorter than ansaphoneDelay
		// never shows the head.
		yield return new WaitForSeconds(ansaphoneDelay);

		// if the player interrupted, don't show her
		if (finished) {
			yield break;
		}

		// Steps of 0.1 per frame reach full slide in about 10 frames, and the next line snaps away
		// any rounding overshoot.
		while(mimiSlide < 1) {
			mimiSlide += 0.1f;
			yield return 1;
		}

		mimiSlide = 1;
	}

	private void InsideHouseGUI() {
		// A negative depth draws this GUI in front of GUI drawn at higher depth values.
		GUI.depth = -100;
		
		if (skipButtonEnabled) {
			Rect skipButtonRect = new Rect(Screen.width - 200, 5, 195, GraveyardGUI.skin.button.fixedHeight);
			if (GUI.Button(skipButtonRect, skipString)) {
				SkipScreen();
			}
		}
		
		Color alphaedWhite = new Color(1,1,1,alpha);
		// Everything drawn after this, including the prize matrix, fades together with the panel.
		GUI.color = alphaedWhite;
		
		Rect screenRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
		GUILayout.BeginArea(screenRect, backgroundStyle);
		{
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(420));
			{
				GUILayout.Label(reportTitleGraphic);
				
				GUILayout.FlexibleSpace();

				GUILayout.BeginHorizontal(GUILayout.Width(380));
				GUILayout.Space(20);

				GUILayout.BeginVertical();
				// This branch is only entered while a gift remains, so rewards[currentReward] is a
				// valid index here.
				if (currentReward < rewards.Length) {
					// next reward
					if (ThisGiftIsUnlocked()) {
						if (!hasSelectedAmount) {
							GUILayout.Label("Mr Jones Has: $" + GraveyardGUI.Cash(Player.money), headers);
							GUILayout.Space(10);
							GUILayout.Label("Choose an amount to deposit", descripText);
							GUILayout.Label("(up to half) toward the next item", descripText);
							GUILayout.Label("on Mimi's Gift List", descripText);
							GUILayout.Space(10);

							GUILayout.Label("Still Needed For " + rewards[currentReward].name, headers);
							GUILayout.Label("$" + GraveyardGUI.CashNoK(rewards[currentReward].cost-thermoDisplayCash), items);
							GUILayout.Space(10);
		
							GUILayout.BeginHorizontal();
							GUILayout.Label("$0", headers);
							GUILayout.FlexibleSpace();
							// The right-hand label shows the top of the slider range; with money
							// 1000 and maxPercentPerDay 0.5 it reads $500.
							GUILayout.Label("$" + GraveyardGUI.Cash(Mathf.RoundToInt(Player.money * maxPercentPerDay)), headers);
							GUILayout.EndHorizontal();
							
							sliderValue = GUILayout.HorizontalSlider(sliderValue, minPercentPerDay, maxPercentPerDay);
							// For example, money 1000 and a slider at 0.25 give a deposit of 250,
							// taken from Player.money and added to thermoCash by StartTally.
							int depositValue = Mathf.RoundToInt(sliderValue * Player.money);

							// The button is drawn even after finished is set, but a click then
							// does nothing.
							if (GUILayout.Button("Deposit $" + GraveyardGUI.CashNoK(depositValue), depositButton) && !finished) {
								skipButtonEnabled = false;
								
								cashToday = depositValue;
								Player.money -= depositValue;
								
								hasSelectedAmount = true;
								StartTally();
							}
							
						} else {
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.BeginVertical();
							GUILayout.Space(42);
							GUILayout.Label("Mimi's next request:", headers);
							GUILayout.EndVertical();
							GUILayout.Label(rewards[currentReward].collected, GUILayout.Width(100), GUILayout.Height(100));
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							GUILayout.Label("Cash Saved For " + rewards[currentReward].name, headers);
							GUILayout.Label("$" + GraveyardGUI.CashNoK(thermoDisplayCash), items);
							GUILayout.Space(20);
							GUILayout.Label("Still Needed For " + rewards[currentReward].name, headers);
							GUILayout.Label("$" + GraveyardGUI.CashNoK(rewards[currentReward].cost-thermoDisplayCash), items);
						}
					} else {
						// A locked gift has nothing to tally, so setting this lets Start Next Day
						// appear at once.
						doneTally = true;
						//next reward is locked!
						if (rewards[currentReward].lockLevel == 4) {
							GUILayout.Label("Next Gift Locked!", items);

							GUILayout.Space(20);
							GUILayout.Label("Get Maximum Reputation", headers);
							GUILayout.Label("to unlock the last gift!", headers);
						} else {
							GUILayout.Label("Next Gift Locked!", items);

							GUILayout.Space(20);
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.Label(lotForSaleIcon);
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							GUILayout.Label("Buy more land", headers);
							GUILayout.Label("to unlock more gifts", headers);
						}
					}
				} else {
					// everythings bought!
					GUILayout.Label("All Gifts Bought!", headers);
					GUILayout.Space(20);
					GUILayout.Label("Now She'll Love", items);
					GUILayout.Label(" You For Sure!", items);
				}
				
				GUILayout.FlexibleSpace();

				// The button stays hidden while the thermometer is counting or a buy prompt is
				// waiting, unless every gift is already bought.
				if ((!BuyPause && doneTally) || currentReward >= rewards.Length) {
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					if (GUILayout.Button("Start Next Day") && !clickedStartNextDay) {
						clickedStartNextDay = true;
						// so they cant spam click the end day button
						StartCoroutine(MimiSpeak());
						cashToday = 0;
					}
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
				} else {
					GUILayout.Space(36);
				}
				
				GUILayout.EndVertical();
				// adding the space here instead of inside the horizontal area lets you drag the slider back to 0
				GUILayout.Space(20);
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();
			
			DrawThermometer(thermoProgress, height);
			
			GUILayout.BeginHorizontal(prizeMatrixStyle, GUILayout.Width(prizeWell.fixedWidth * 2));
			
			// Splits the gifts into two staggered columns, highest index at the top. With 5 gifts,
			// column 0 shows 4, 2, 0 and column 1 shows 3, 1, and the half-well spacers shift
			// column 1 down by half a well.
			for (int half=0; half<2; half++) {
				GUILayout.BeginVertical();
				if (half == 1) {
					GUILayout.Space(prizeWell.fixedHeight / 2);
				}
				
				for (int i=rewards.Length-1-half; i>=0; i-=2) {
					GUILayout.Label((currentReward > i) ? rewards[i].collected : rewards[i].notCollected,
						(i == currentReward && GiftIsUnlocked(i)) ? prizeWellCurrent : prizeWell);
					// GetLastRect gives a real rectangle only during Repaint, so the lock overlay
					// and the cost label are drawn only in that pass.
					if (!GiftIsUnlocked(i) && Event.current.type == EventType.Repaint) {
						// lock this view!
						Rect lastRect = GUILayoutUtility.GetLastRect();
						
						GUI.Label(lastRect, lockGraphics[rewards[i].lockLevel - 1], lockStyle);
					} else if (i == currentReward && Event.current.type == EventType.Repaint) {
						// draws the cost text
						Rect lastRect = GUILayoutUtility.GetLastRect();
						lastRect.y += costLabelOffset;
						lastRect.height -= costLabelOffset;

						// steal the matrix here so we can rotate the cost text individually
						float noise = Mathf.Sin(Time.frameCount * 0.1f) * 10f;
						// The cost text sways up to 10 degrees either way around the middle of the
						// well's right edge, and the matrix is reset after it so later drawing is
						// not rotated.
						Vector2 pivot = new Vector2(lastRect.x + lastRect.width, lastRect.y + lastRect.height/2);
						
						GUIUtility.RotateAroundPivot(noise, pivot);
						
						// now paint the text
						GUI.Label(lastRect, "$" + GraveyardGUI.Cash(rewards[i].cost), cashStyle);

						GUI.matrix = Matrix4x4.identity;
					}
					
					// Collected gifts get a checkmark placed in the bottom-right corner of their
					// well.
					if (i < currentReward) {
						Rect checkRect = GUILayoutUtility.GetLastRect();
						checkRect.y += prizeWell.fixedHeight - checkmark.height;
						checkRect.x += prizeWell.fixedWidth - checkmark.width;
						checkRect.height = checkmark.height;
						checkRect.width = checkmark.width;
						GUI.Label(checkRect, checkmark);
					}
				}
				
				if (half == 0) {
					GUILayout.Space(prizeWell.fixedHeight / 2);
				}
				GUILayout.EndVertical();
			}
			
			GUILayout.EndHorizontal();			
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
		
		// While a buy is pending, the whole buy button wobbles up to 10 degrees and its scale
		// pulses by about 5% around the screen centre.
		if (BuyPause) {
			float noise = Mathf.Cos(Time.frameCount * 0.05f) * 10f;
			Vector2 pivot = new Vector2(Screen.width / 2, Screen.height / 2);
			
			GUIUtility.RotateAroundPivot(noise, pivot);
			
			Vector2 pulse = new Vector2(Mathf.Cos(Time.frameCount * 0.1f) * 0.05f + 1f, Mathf.Sin(Time.frameCount * 0.1f) * 0.05f + 1f);
			GUIUtility.ScaleAroundPivot(pulse, new Vector2(Screen.width / 2, Screen.height / 2));
			
			// A 500 by 300 button centred horizontally and raised by a third of the panel height.
			Rect mRect = new Rect((Screen.width - 500) / 2, (Screen.height - 300) / 2 - height/3, 500, 300);			
			if (GUI.Button(mRect, "", buyButton)) {
				AudioSource.PlayClipAtPoint(buyButtonPressed, Vector3.zero);
				
				BuyNextItem();
			}
		}
	}
	
	private IEnumerator StartTallySoon() {
		yield return new WaitForSeconds(2);
		
		StartTally();
	}
	
	private void StartTally() {
		// The tick coroutine keeps running until finished and only sounds while the thermometer is
		// actually moving.
		StartCoroutine(ThermometerSound());
		
		// The fractional part of cashToday is dropped when it is added to the savings.
		thermoCash += (int)cashToday;
	}
	
	private IEnumerator ThermometerSound() {
		while(!finished) {
			// Ticks every 0.1 seconds while counting and pauses during a buy prompt; once the
			// prompt clears and counting resumes, the ticking starts again.
			while(!doneTally && !buyPause) {
				AudioSource.PlayClipAtPoint(thermometerTick, Vector3.zero);
				yield return new WaitForSeconds(0.1f);
			}
			yield return 1;
		}
	}
	
	private bool ThisGiftIsUnlocked() {
		return GiftIsUnlocked(currentReward);
	}
	
	private bool GiftIsUnlocked(int i) {
		// Indexes past the end count as locked, which lets BuyNextItem treat the last purchase
		// like reaching a locked gift.
		if (i >= rewards.Length) {
			return false;
		}
		if (rewards[i].lockLevel == 4) {
			// Level 4 gifts need reputation to be approximately 1.
			return Mathf.Approximately(1, JobManager.instance.reputation);
		} else {
			return rewards[i].lockLevel <= JobManager.GetLevel();
		}
	}
	
	private void BuyNextItem() {
		instance.giftlessDays = 0;
		boughtAGift = true;

		// Any leftover savings carry on toward the next gift. For example, savings of 700 against
		// a cost of 500 leave 200, and the display restarts at 0 and counts back up to 200.
		thermoCash -= rewards[currentReward].cost;
		thermoDisplayCash = 0; // hack to to get the "You Bought It" effect
		currentReward++;
		BuyPause = false;
		
		// If the next gift is locked or doesn't exist, counting stops here and whatever today's
		// deposit hasn't yet been counted is returned.
		if (!ThisGiftIsUnlocked()) {
			// every time doneTally==true it needs a test to make sure your buyPause doesnt get stuck
			ReimburseLeftovers();
			doneTally = true;
		}
	}
	
	// when you reach the point where you havent saved up enough, this is called
	// gift the rest of the money back to Mr. Jones
	private void ReimburseLeftovers() {
		// cashToday has been lowered by every thermometer step, so only the uncounted remainder of
		// today's deposit goes back to the player, and all savings are then cleared.
		Player.money += Mathf.RoundToInt(cashToday);
		thermoCash = 0;
	}
	
	private void UpdateThermometer() {
		// Progress is recalculated on every call, even when no counting follows, so the bar tracks
		// the display value.
		thermoProgress = thermoDisplayCash / rewards[currentReward].cost;
		
		// Counting only runs after a deposit and stops while finished counting or waiting on a buy
		// prompt.
		if (doneTally || buyPause || !hasSelectedAmount) {
			return;
		}
		
		if (thermoDisplayCash >= rewards[currentReward].cost) {
			thermoDisplayCash = rewards[currentReward].cost;
			BuyPause = true;
		} else if (thermoDisplayCash < thermoCash) {
			// Each step is a fixed share of the cost, so a full bar takes about the same time for
			// any price. With a fixed timestep of 0.02 and increaseRate 0.3 it rises by 0.6% of
			// the cost per step and fills in about 167 steps.
			float delta = rewards[currentReward].cost * Time.fixedDeltaTime * increaseRate;
			thermoDisplayCash += delta;
			cashToday -= delta;
		} else {
			// Snaps to the exact savings, which also removes any overshoot left by the last step.
			thermoDisplayCash = thermoCash;
			doneTally = true;
		}
	}
	
	public float thermoStartingHeight = 60;
	public float thermoSumPadding = 120;
	
	private void DrawThermometer(float progress, float height) {
		// With height 600, padding 120 and starting height 60, the fill ranges from 60 to 480, so
		// half progress gives 270.
		float tHeight = Mathf.Clamp01(progress) * (height - thermoSumPadding - thermoStartingHeight) + thermoStartingHeight;
		
		GUILayout.BeginVertical(thermometerBG);
		GUILayout.BeginVertical();
		// The flexible space above the fill pushes it to the bottom of the tube.
		GUILayout.FlexibleSpace();
		GUILayout.Label("", thermometerFill, GUILayout.Height(tHeight));
		GUILayout.EndVertical();
		GUILayout.EndVertical();
	}

	public int mimiSlideMax = 264;
	public int fromBottom = 150;
	
	protected void OnGUI() {
		// slides her in from the left hand side
		if (mimiSlide > 0) {
			// The star shine turns one degree per frame around the head's centre, and the matrix
			// is reset before the head so the head is drawn unrotated.
			float noise = Time.frameCount;
			// mimiSlide runs from 0 to 1, placing the head's centre between the left edge and
			// mimiSlideMax pixels in, fromBottom pixels above the bottom of the screen.
			Vector2 pivot = new Vector2(mimiSlide * mimiSlideMax, Screen.height - fromBottom);
			GUIUtility.RotateAroundPivot(noise, pivot);
			Rect shineRect = new Rect(mimiSlide * mimiSlideMax - starShineGraphic.width/2, Screen.height - fromBottom - starShineGraphic.height/2, starShineGraphic.width, starShineGraphic.height);
			GUI.Label(shineRect, starShineGraphic);
			GUI.matrix = Matrix4x4.identity;
			Rect mimiRect = new Rect(mimiSlide * mimiSlideMax - mimiHeadGraphic.width/2, Screen.height - fromBottom - mimiHeadGraphic.height/2, mimiHeadGraphic.width, mimiHeadGraphic.height);
			GUI.Label(mimiRect, mimiHeadGraphic);
		}

		GUI.skin = GraveyardGUI.skin;
		// The head is drawn above this check, so it can still show while the report is hidden.
		if (!showing) {
			return;
		}

		InsideHouseGUI();
	}
	
	private void SkipScreen() {
		// Skipping goes straight to finished without MimiSpeak, so no clip plays.
		skipButtonEnabled = false;
		finished = true;
	}

	protected void Update() {
		if (skipButtonEnabled && Input.GetKeyDown(KeyCode.Escape)) {
			SkipScreen();
		}
	}
	
	protected void FixedUpdate() {
		// Past the last gift there is no cost to count toward, so the tally is simply marked done
		// and rewards is never indexed out of range.
		if (currentReward < rewards.Length) {
			UpdateThermometer();
		} else {
			doneTally = true;
		}
	}

	/// <summary>
	/// Fraction of the current gift's cost added per second of fixed time while the thermometer
	/// counts.
	/// </summary>
	public float increaseRate = 0.3f;
}
