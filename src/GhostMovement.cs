/*
 * Moves a ghost across the ground plane toward the player while time runs, forcing the day to end
 * once within catchDistance. It registers for cleanup and destroys itself when cleaned up.
 */
using UnityEngine;

[AddComponentMenu("Game Controllers/Ghost Movement")]
public class GhostMovement : MonoBehaviour, ICleanup {
	
	public float speed = 1.5f;
	public float catchDistance = 0.8f;
	
	void Start() {
		TimeManager.RegisterCleanup(this);
	}
	
	/* Floats toward Mr. Jones; catching him ends the day by force. */
	void Update() {
		// Nothing moves or catches while paused or once the day is already ending.
		if (TimeManager.Paused || TimeManager.instance.dayEnding) return;
		
		Vector3 target = Player.transform.position;
		// Height is ignored so only ground distance counts.
		target.y = transform.position.y;
		if ((target - transform.position).magnitude < catchDistance) {
			TimeManager.ForcedDayEnd();
			return;
		}
		Funeralgoer.MoveTowards(transform, target, speed);
	}
	
	public void Cleanup() {
		TimeManager.DeregisterCleanup(this);
		Destroy(gameObject);
	}
	
	public void CleanupForLoad() {
		Cleanup();
	}
}
