/*
 * Lets the player pull flowers off grid squares into stock and plant owned flowers on empty
 * squares. Subtool 0 is pickup, and subtools 1 and up map to the owned entries of flowerPrefabs in
 * array order. OnSwitchTo, SubtoolCount, SubtoolIcons and SubtoolNames must all skip unowned
 * flowers in the same way so their indices line up. A mouse release on a usable square asks the
 * pathfinder to walk next to it, and Arrived then rechecks the square and runs Use.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Tools/Flower")]
public class Flower : Tool, IMouseMover
{
	public AudioClip flowerPlaceSound;
	public AudioClip flowerPickupSound;

	public SquareItemType[] flowerPrefabs;
	public Texture2D pickupIcon;
	public Texture2D emptyPickupIcon;
	public string pickupName;
	public GameObject groundEffect;

	public int pickFlowerTutorialIndex = 10;
	public int placeFlowerTutorialIndex = 11;

	/// <summary>
	/// Index into flowerPrefabs of the flower being placed; set only by OnSwitchTo.
	/// </summary>
	private int prefabIndex;
	private bool finishedPickTutorial;
	private bool finishedPlaceTutorial;

	IntVector2[] adjacentOffsets = {
		IntVector2.up,
		-IntVector2.right,
		IntVector2.right,
		-IntVector2.up,
	};

	public IEnumerator Use(Square[,] selection)
	{
		// Only the top-left square of a multi-square selection is acted on.
		yield return StartCoroutine( Use(selection[0,0]) );
	}

	public IEnumerator Use(Square selection)
	{
		if(subtoolIndex == 0) // Pickup tool
		{
			if(selection.item != null && selection.item.type.category == StockCategory.Flower)
			{
				Vector3 dropPoint = selection.transform.position + new Vector3(0f, -0.15f, 0f);

				Grid.DestroyItem(selection.location);
				Stock.stock[selection.item.type].owned++;

				GameObject popoutEffect = (GameObject)Instantiate(groundEffect, dropPoint, Quaternion.identity);
				popoutEffect.transform.position = dropPoint;

				OverlayCamera.SetShake();

				yield return null;

				// flowers always pop out
				Vector3 force = Random.onUnitSphere;
				force.y = Mathf.Abs(force.y); // always upwards
				popoutEffect.GetComponent<Rigidbody>().AddForce(force * 10f, ForceMode.Impulse);


				if(!finishedPickTutorial)
				{
					finishedPickTutorial = true;
					Tutorials.Action(pickFlowerTutorialIndex);
				}
			} else {
				audio.PlayOneShot(invalidSound);
			}
		} else {
			if(selection.item == null && selection.type.canContainItems && !selection.HasGrave)
			{
				SquareItemType prefab = flowerPrefabs[prefabIndex];

				audio.PlayOneShot(flowerPlaceSound);

				Grid.PlaceItem(selection.location, prefab);
				Stock.stock[prefab].owned--;
				// When the last of this flower is placed, fall back to pickup, since this flower
				// no longer has a subtool slot.
				if(Stock.stock[prefab].owned <= 0) subtoolIndex = 0;

				if(!finishedPlaceTutorial)
				{
					finishedPlaceTutorial = true;
					Tutorials.Action(placeFlowerTutorialIndex);
				}
			} else {
				audio.PlayOneShot(invalidSound);
			}
		}


		yield return null;
	}

	public override bool CanUseOn(Square selection)
	{
		if (selection.item != null && selection.item.type.category == StockCategory.Flower) {
			return true;
		}

		if(selection.item == null && selection.type.canContainItems && !selection.HasGrave) {
			return true;
		}
						
		return false;
	}

	public override void OnSwitchTo(string name)
	{
		if(name == pickupName) {
			subtoolIndex = 0;
		} else {
			// subtool counts only owned flowers while prefab counts every entry. For example, with
			// flowerPrefabs [A, B, C] and only A and C owned, choosing C gives subtoolIndex 2 and
			// prefabIndex 2. If no owned flower matches the name, both indices stay unchanged.
			int subtool = 1;
			int prefab = 0;
			foreach(SquareItemType itemType in flowerPrefabs)
			{
				if(Stock.stock[itemType].owned > 0)
				{
					if(name == itemType.fullName) {
						subtoolIndex = subtool;
						prefabIndex = prefab;
						break;
					}

					subtool++;
				}

				prefab++;
			}
		}
	}

	public override void OnSwitchAway()
	{
		subtoolIndex = 0;
	}

	public override int SubtoolCount
	{
		get {
			// Starts at 1 for the pickup slot, so the count is never below 1.
			int i = 1;
			foreach(SquareItemType itemType in flowerPrefabs)
			{
				// only count the flowers the player owns
				if(Stock.stock[itemType].owned > 0)
				{
					i++;
				}
			}

			return i;
		}
	}


	public override Texture2D[] SubtoolIcons {
		get {
			subtoolIcons = new Texture2D[SubtoolCount];

			// first icon is always pickup
			int i = 1;
			foreach(SquareItemType itemType in flowerPrefabs)
			{
				// only count the flowers the player owns
				if(Stock.stock[itemType].owned > 0)
				{
					subtoolIcons[i] = itemType.Icon;
					i++;
				}
			}

			// i is above 1 only if at least one flower is owned.
			if(i > 1) {
				subtoolIcons[0] = pickupIcon;
			} else {
				// if player has no flowers, use an icon showing the empty hand
				subtoolIcons[0] = emptyPickupIcon;
			}


			return subtoolIcons;
		}
	}

	public override string[] SubtoolNames
	{
		get
		{
			subtoolNames = new string[SubtoolCount];

			// first name is always pickup
			subtoolNames[0] = pickupName;

			int i = 1;
			foreach(SquareItemType itemType in flowerPrefabs)
			{
				// only count the flowers the player owns
				if(Stock.stock[itemType].owned > 0)
				{
					subtoolNames[i] = itemType.fullName;
					i++;
				}
			}
			return subtoolNames;
		}
	}

	public override Color HighlightColor(Square square)
	{
		return CanUseOn(square) ? Color.white : Color.red;
	}

	public override bool MouseUp(Square square)
	{
		if(CanUseOn(square))
		{
			// Passing this as the mover means control comes back later through Arrived or Failed.
			MoveControllerPathfinder.instance.MoveNextToSquare(square, this);
			targetSquare = square;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Square accepted by MouseUp, held while the player walks to it; Failed clears it.
	/// </summary>
	Square targetSquare;

	public void Arrived()
	{
		// Checked again on arrival, since the square's contents may differ from when MouseUp
		// accepted it.
		if(CanUseOn(targetSquare))
		{
			StartCoroutine( Use(targetSquare) );
		}
	}

	public void Failed()
	{
		targetSquare = null;
	}
}
