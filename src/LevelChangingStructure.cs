using UnityEngine;
//This class acts as a LevelUpdater script to swap a structure out at a given time, optionally
//swapping the Grid.blockingType as needed.
public class LevelChangingStructure : LevelUpdater {
	
	//Initialize these in the inspector
	public int levelToChange;
	public bool swapUnpassableAtChange;
	public GameObject startingObject;
	public GameObject changedObject;
	
	public ParticleEmitter emitter;
	
	/// <summary>
	/// Particles are emitted first, and then the same swap as the instant update is applied.
	/// </summary>
	protected override void UpdateWithEffects(int level){
		if(emitter != null)
			emitter.Emit(80);
		UpdateInstant(level);
	}
	
	protected override void UpdateInstant(int level){
		// From levelToChange onwards the changed object is shown and the unpassable area is
		// cleared. Below it, the area is blocked again.
		if(level >= levelToChange){
			startingObject.active = false;
			changedObject.active = true;
			if(swapUnpassableAtChange){
				SwapBlockers(false);
			}
		}
		else{
			startingObject.active = true;
			changedObject.active = false;
			if(swapUnpassableAtChange){
				SwapBlockers(true);
			}
		}
	}
}
