/*
 * Lets the player fell trees either on foot, with three axe swings, or from the tractor, with an
 * unfold, cut and refold saw sequence. A click on a valid tree square asks the pathfinder to walk
 * next to it and stores that square. The pathfinder then calls Arrived, which re-checks the square
 * and starts the Use coroutine, or Failed, which forgets it. Switching to this tool also swaps the
 * player between person and tractor to match tractorMode.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Axe")]
public class Axe : Tool, IMouseMover {
	public Renderer axe;
	public AnimationClip axeAnimation;
	
	public RecursiveHide sawArmHider;
	public Animation sawAnimations;
	
	public ParticleEmitter woodChips;
	
	public SquareItemType [] treeTypes; 
	
	/// <summary>
	/// Square chosen by MouseUp and read by Arrived; cleared by Failed.
	/// </summary>
	Square targetSquare = null;
	
	public IEnumerator Use(Square selection) {
		// Repeats for as long as the square still holds a tree type with a TreeEffect.
		while (CanUseOn(selection)) {
			TreeEffect tree = (TreeEffect)selection.item.GetComponent(typeof(TreeEffect));
			if (!tractorMode) {
				yield return StartCoroutine(Player.representation.charAnim.Play(axeAnimation));
				yield return StartCoroutine(Player.representation.charAnim.Play(axeAnimation));
				yield return StartCoroutine(Player.representation.charAnim.Play(axeAnimation));
				
				StartCoroutine (tree.DoFall(false));
                Tutorials.ShowTip("stump");
			}
			else {
				woodChips.emit = true;
				
				// This state is popped once the refold finishes, so each pass leaves the interface
				// stack as it found it.
				InterfaceStates.SetAndPush(InterfaceState.ANIMATING);
			
				sawAnimations.Play("unfold");
				yield return new WaitForSeconds(sawAnimations["unfold"].length);
				
				sawAnimations.Stop();
				StartCoroutine(tree.DoFall (true));
				sawAnimations.Play("cutting");
				yield return new WaitForSeconds(sawAnimations["cutting"].length);
				
				sawAnimations.Stop();
				sawAnimations.Play("refold");
				yield return new WaitForSeconds(sawAnimations["refold"].length);
				
				sawAnimations.Stop();
				InterfaceStates.Pop();
				
				woodChips.emit = false;
			}
		}		
	}
	public override bool CanUseOn(Square selection) {
		// An empty treeTypes array makes every square fail.
		foreach (SquareItemType item in treeTypes) {
			if (selection.item != null && item == selection.item.type) {
				TreeEffect tree = (TreeEffect)selection.item.GetComponent(typeof(TreeEffect));
				if (tree != null) return true;
			}
		}
		return false;
	}
	
	public override void OnSwitchTo(string subtoolName) {
		if (tractorMode && Player.IsPerson()) {
			Player.SwitchToTractor();
		} else if (!tractorMode && Player.IsTractor()) {
			Player.SwitchToPerson();
		}
		
		if (!tractorMode) axe.enabled = true;
		else sawArmHider.Show();
	}	

	public override void OnSwitchAway() {
		if (!tractorMode) axe.enabled = false;
		else sawArmHider.Hide();

	}
	
	public override Color HighlightColor(Square square) {
		return CanUseOn(square) ? Color.white : Color.red;
	}
	
	public override bool MouseUp(Square square) {
		if (CanUseOn(square)) {
			Tutorials.usedAxe = true;
			MoveControllerPathfinder.instance.MoveNextToSquare(square, this);
			targetSquare = square;
			return true;
		}
		return false;
	}
	
	public void Arrived() {
		if (CanUseOn(targetSquare)) {
			StartCoroutine(Use(targetSquare));
		}
	}
	
	public void Failed() {
		targetSquare = null;
	}
}
