/*
 * Runs the zombie's whole life as the Start coroutine. It adopts the grave that names it, or
 * destroys itself if none does, then wanders to random passable squares near the grave pit,
 * resting between walks. GoHome sets the grave and a flag that ends the wandering; the zombie then
 * walks to the pit, sinks and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Zombies/Zombie")]
public class Zombie : MonoBehaviour {
	
	public float speed = 0.8f;
	public int wanderRadius = 3;
	public float restTime = 2f;
	public float sinkDepth = 1.6f;
	public float sinkTime = 1.5f;
	
	Grave grave;
	bool goingHome;
	
	/* Wanders around its grave until sent home, then walks back and sinks into it. */
	IEnumerator Start() {
		yield return null;
		foreach (Grave g in Grave.graves) {
			if (g.zombie == this) grave = g;
		}
		if (grave == null) {
			Destroy(gameObject);
			yield break;
		}
		
		IntVector2 home = Grid.WorldToGridPosition(grave.gravePit.position);
		while (!goingHome) {
			// Offset spans -wanderRadius to wanderRadius on each axis. For example, radius 3 with
			// Random.value 0.9 gives (0.9 * 2 - 1) * 3 = 2.4, which rounds to 2.
			Square target = Grid.GetSquare(home + new IntVector2(Offset(), Offset()));
			if (target != null && target.Passable) {
				NPCPath path = new NPCPath(transform.position, target.transform.position, 0f);
				while (!path.Finished && !goingHome) {
					if (Funeralgoer.MoveTowards(transform, path.Current(), speed)) path.Advance();
					yield return null;
				}
			}
			if (!goingHome) yield return new WaitForSeconds(restTime);
		}
		
		List<Square> beside = Funeral.ValidSquares(grave, Grid.WorldToGridPosition(transform.position));
		if (beside.Count > 0) {
			NPCPath path = new NPCPath(transform.position, beside[0].transform.position, 0f);
			while (!path.Finished) {
				if (Funeralgoer.MoveTowards(transform, path.Current(), speed)) path.Advance();
				yield return null;
			}
		}
		while (!Funeralgoer.MoveTowards(transform, grave.gravePit.position, speed)) {
			yield return null;
		}
		for (float t = 0f; t < sinkTime; t += Time.deltaTime) {
			transform.position += Vector3.down * (sinkDepth / sinkTime * Time.deltaTime);
			yield return null;
		}
		// The grave's link is cleared only if it still points here, so a zombie assigned to the
		// grave meanwhile keeps it.
		if (grave.zombie == this) grave.zombie = null;
		Destroy(gameObject);
	}
	
	int Offset() {
		return Mathf.RoundToInt((Random.value * 2f - 1f) * wanderRadius);
	}
	
	public void GoHome(Grave grave) {
		this.grave = grave;
		goingHome = true;
	}
	
	public void Cleanup() {
		Destroy(gameObject);
	}
}
