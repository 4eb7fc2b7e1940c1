/*
 * The base class for player tools. Subclasses decide which squares they apply to and what happens
 * on mouse release. The switch hooks, highlight colour and subtool lists have defaults that a
 * subclass may override.
 */
using UnityEngine;

public abstract class Tool : MonoBehaviour {
	public bool tractorMode;
	public int subtoolIndex;
	public Texture2D[] subtoolIcons;
	public string[] subtoolNames;
	public AudioClip invalidSound;

	public abstract bool CanUseOn(Square s);
	public abstract bool MouseUp(Square s);

	public virtual void OnSwitchTo(string subtoolName) {
	}

	public virtual void OnSwitchAway() {
	}

	public virtual Color HighlightColor(Square s) {
		return CanUseOn(s) ? Color.white : Color.red;
	}

	public virtual int SubtoolCount {
		// Zero means no subtool toolbar, and Tools reads SubtoolNames only when this is above
		// zero.
		get { return 0; }
	}

	public virtual Texture2D[] SubtoolIcons {
		get { return subtoolIcons; }
	}

	public virtual string[] SubtoolNames {
		get { return subtoolNames; }
	}
}
