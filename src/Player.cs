using UnityEngine;
using System.Xml;

/// <summary>
/// Keeps the player's global state in statics: money, lithodes, the scene object and its transform,
/// the active representation (person or tractor) and any carried item. InitializeStatics must run
/// first. It supplies the objects, sounds and start pose the other methods use, and resets money,
/// lithodes and holding. Money and lithode changes trigger sounds and effects, and SwitchTo swaps
/// the visible model while keeping the movement mode. SaveToXml and LoadFromXml write and restore
/// money, lithodes and the held item's type as attributes of a player element.
/// </summary>
public static class Player {
	public static int money;
	public static int lithodes;
	public static bool cheatsEnabled;

	public static GameObject gameObject;
	public static Transform transform;
	public static Tools tools;
	public static Representation representation;
	public static AudioSource audioSource;
	public static SquareItem holding;
	public static LithodeCollectorEffect lithodeCollector;

	static Representation personRep;
	static Representation tractorRep;
	static AudioClip moneyUpSound;
	static AudioClip moneyDownSound;
	static AnimationClip mountClip;
	static Vector3 startPosition;
	static Quaternion startRotation;
	static readonly Vector3 holdOffset = new Vector3(0f, 2f, 0f);

	public static void InitializeStatics(GameObject playerObject, Representation person, Representation tractor, Tools toolSettings,
	                                     AudioClip upSound, AudioClip downSound, LithodeCollectorEffect collector, AnimationClip mount) {
		gameObject = playerObject;
		transform = playerObject.transform;
		personRep = person;
		tractorRep = tractor;
		// Left null here, so one of the SwitchTo methods must run before SetHolding or
		// LoadFromXml, since both use representation.charAnim.
		representation = null;
		tools = toolSettings;
		moneyUpSound = upSound;
		moneyDownSound = downSound;
		lithodeCollector = collector;
		mountClip = mount;
		audioSource = (AudioSource)playerObject.GetComponent(typeof(AudioSource));
		if (!audioSource) audioSource = (AudioSource)playerObject.AddComponent(typeof(AudioSource));
		startPosition = transform.position;
		startRotation = transform.rotation;
		money = 0;
		lithodes = 0;
		holding = null;
	}

	public static void AddMoney(int amount) {
		AddMoney(amount, true, true);
	}

	public static void AddMoney(int amount, bool playSound, bool showUpNumber) {
		// The balance changes even for a zero amount, but zero plays no sound and shows no number.
		money += amount;
		if (amount == 0) return;
		AudioClip clip = amount > 0 ? moneyUpSound : moneyDownSound;
		if (playSound && clip) audioSource.PlayOneShot(clip);
		if (showUpNumber && UpNumber.prefab) {
			// For example, amount -20 shows "-$" followed by GraveyardGUI.Cash(20) in red at the
			// player's position; positive amounts are shown in green.
			string text = (amount > 0 ? "+$" : "-$") + GraveyardGUI.Cash(Mathf.Abs(amount));
			UpNumber.Create(text, amount > 0 ? new Color(0.1f, 0.6f, 0.1f, 1.0f) : Color.red, transform.position);
		}
	}

	public static void AddLithode(int amount, bool showEffect) {
		lithodes += amount;
		if (showEffect && lithodeCollector) lithodeCollector.Collect(amount);
	}

	public static void SetHolding(SquareItem item) {
		holding = item;
		if (item == null) {
			representation.charAnim.SetMovementMode("normal");
			return;
		}
		// Parenting the item to the player makes it follow him, held holdOffset (2 units) above
		// his origin.
		item.transform.parent = transform;
		item.transform.localPosition = holdOffset;
		representation.charAnim.SetMovementMode("carry");
	}

	public static void SwitchToPerson() {
		SwitchTo(personRep);
	}

	public static void SwitchToTractor() {
		// The mount animation plays only when the switch actually happened, not when the player is
		// already on the tractor.
		if (SwitchTo(tractorRep) && mountClip) tools.StartCoroutine(tractorRep.charAnim.Play(mountClip));
	}

	static bool SwitchTo(Representation next) {
		// Returns false for a missing or already-active representation, so repeated calls change
		// nothing.
		if (next == null || representation == next) return false;
		Representation previous = representation;
		representation = next;
		if (previous != null) previous.Show(false);
		next.Show(true);
		// Carries the current movement mode, such as "carry", over to the new model; the very
		// first switch starts at "normal".
		next.charAnim.SetMovementMode(previous != null ? previous.charAnim.MovementMode : "normal");
		return true;
	}

	public static bool IsPerson() {
		return representation != null && representation == personRep;
	}

	public static bool IsTractor() {
		return representation != null && representation == tractorRep;
	}

	public static void ResetPosition() {
		if (MoveControllerPathfinder.instance) MoveControllerPathfinder.instance.Cancel();
		transform.position = startPosition;
		transform.rotation = startRotation;
	}

	public static void SaveToXml(XmlWriter writer) {
		writer.WriteStartElement("player");
		writer.WriteAttributeString("money", money.ToString());
		writer.WriteAttributeString("lithodes", lithodes.ToString());
		if (holding != null) writer.WriteAttributeString("holding", holding.type.FullName);
		writer.WriteEndElement();
	}

	public static void LoadFromXml(XmlReader reader) {
		if (reader.LocalName != "player") {
			Debug.LogError("Unexpected Xml State near player : token " + reader.LocalName);
			return;
		}
		money = int.Parse(reader.GetAttribute("money"));
		string l = reader.GetAttribute("lithodes");
		lithodes = l != null ? int.Parse(l) : 0;
		string held = reader.GetAttribute("holding");
		// The attributes are read before this Read moves the reader past the element.
		reader.Read();

		// Any item held before loading is destroyed. If the saved type name resolves, that item is
		// recreated and placed in the player's hands, with the Hand tool forced on.
		if (holding != null) UnityEngine.Object.Destroy(holding.gameObject);
		holding = null;
		SquareItemType type = held != null ? Grid.GetSquareItemTypeFromName(held) : null;
		if (type) {
			tools.SwitchTool("Hand", true);
			SetHolding(type.CreateInstance(Vector3.zero, Quaternion.identity));
		} else {
			representation.charAnim.SetMovementMode("normal");
		}
	}
}
