/*
 * Plays one clip forward while the player is inside the trigger and backward after they leave.
 * Using the object sells whatever the player is holding.
 */
using UnityEngine;

[AddComponentMenu ("Scripts/Garbage")]
public class Garbage : MonoBehaviour {

	public Animation anim;
	public AnimationClip clip;
	
	private bool playerNear = false;
	
	void Update()
	{
		AnimationState state = anim[clip.name];
		state.enabled = true;
		state.weight = 1;
		if(playerNear)
			state.speed = 1.0f;
		else
			state.speed = -1.0f;
		
		// Clamping to 0..1 keeps the time in range, so reversing begins at once.
		if(state.normalizedTime < 0.0f)
			state.normalizedTime = 0.0f;
		if(state.normalizedTime > 1)
			state.normalizedTime = 1;
		state.wrapMode = WrapMode.ClampForever;
	}
	
	void OnTriggerEnter(Collider info)
	{
		if(info.gameObject == Player.gameObject)
		{
			playerNear = true;
		}
	}
	
	void OnTriggerExit(Collider info)
	{
		if(info.gameObject == Player.gameObject)
		{
			playerNear = false;
		}
	}
	
	void OnSpecial()
	{
		if(Player.holding != null)
		{
			// For example, with resellValue 0.5 and a cost of 25, the 12.5 rounds to 12.
			Player.AddMoney( Mathf.RoundToInt(Difficulty.Get().resellValue * Player.holding.type.Cost));
			Destroy(Player.holding.gameObject);
			Player.holding = null;
			Player.representation.charAnim.SetMovementMode("normal");
		}
	}
}
