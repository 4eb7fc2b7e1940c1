using UnityEngine;
using System.Collections;

[AddComponentMenu("Funerals/Funeralgoer")]
public class Funeralgoer : MonoBehaviour {
	
	public static GameObject generalDustPuff;
	
	public int jobType = -1;	// the job type this mourner comes to; -1 for any
	public float speed = 1.5f;
	public bool arrived;
	
	/* Moves t on the ground plane toward target at speed; true once there. */
	public static bool MoveTowards(Transform t, Vector3 target, float speed) {
		target.y = t.position.y;
		Vector3 delta = target - t.position;
		float step = speed * Time.deltaTime;
		if (delta.magnitude <= step) {
			t.position = target;
			return true;
		}
		t.rotation = Quaternion.LookRotation(delta);
		t.position += delta.normalized * step;
		return false;
	}
	
	public IEnumerator WalkTo(Vector3 destination, Vector3 face) {
		arrived = false;
		NPCPath path = new NPCPath(transform.position, destination, 0f);
		while (!path.Finished) {
			if (MoveTowards(transform, path.Current(), speed)) path.Advance();
			yield return null;
		}
		while (!MoveTowards(transform, destination, speed)) {
			yield return null;
		}
		face.y = transform.position.y;
		if ((face - transform.position).sqrMagnitude > 0.01f) transform.LookAt(face, Vector3.up);
		arrived = true;
	}
	
	/* Back along the paths to exit, a free square beside the hearse, then into it. */
	public IEnumerator Leave(Vector3 exit, Vector3 home) {
		yield return StartCoroutine(WalkTo(exit, home));
		while (!MoveTowards(transform, home, speed)) {
			yield return null;
		}
		if (generalDustPuff) Instantiate(generalDustPuff, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
