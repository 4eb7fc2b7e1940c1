/*
 * A player model whose CharacterAnimation wrapper is built the first time charAnim is read; Show
 * turns the whole object tree on or off.
 */
using UnityEngine;

[AddComponentMenu("Player/Representation")]
public class Representation : MonoBehaviour {
	public Animation anim;

	CharacterAnimation characterAnimation;

	public CharacterAnimation charAnim {
		get {
			if (characterAnimation == null) characterAnimation = new CharacterAnimation(this);
			return characterAnimation;
		}
	}

	public void Show(bool show) {
		gameObject.SetActiveRecursively(show);
	}
}
