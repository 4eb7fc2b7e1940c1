using UnityEngine;

[AddComponentMenu("Valuables/Special Headstone Fence")]
public class SpecialHeadstoneFence : MonoBehaviour {
	
	public GameObject fence;
	
	void Awake() {
		AttachToGrave(false);
	}
	
	/* The fence stands around the grave only while the headstone is on one. */
	public void AttachToGrave(bool attached) {
		fence.SetActiveRecursively(attached);
	}
}
