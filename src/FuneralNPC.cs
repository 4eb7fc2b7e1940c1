/*
 * On OnSpecial, reports a tutorial action and adds a Funeral component that begins with this NPC;
 * once a funeral exists, further calls do nothing.
 */
using UnityEngine;

[AddComponentMenu("Funerals/FuneralNPC")]
public class FuneralNPC : MonoBehaviour {
	
	public static Texture perfectLarge;
	public static AudioClip perfectFanfare;
	static int tutorialIndex;
	
	public Job job;
	public bool bossFuneral;
	public IntVector2 spawnLocation;
	
	Funeral funeral;
	
	/// <summary>
	/// The tutorial index is shared by every instance.
	/// </summary>
	public static void InitializeStatics(int tutorialIndex) {
		FuneralNPC.tutorialIndex = tutorialIndex;
	}
	
	void OnSpecial() {
		if (funeral) return;
		Tutorials.Action(tutorialIndex);
		funeral = (Funeral)gameObject.AddComponent(typeof(Funeral));
		funeral.Begin(this);
	}
}
