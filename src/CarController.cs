using UnityEngine;
using System.Collections;

[AddComponentMenu("Cars/CarController")]
public class CarController : MonoBehaviour {
	
	public CarPath carPath;
	public SquareItemType spawningNPC;
	public IntVector2 spawnLocation;
	public Job job;
	public bool bossFuneral;
	
	public float speed = 6f;
	
	bool started, leaving, finished;
	SquareItem npc;
	
	public bool Started {
		get { return started; }
	}
	
	bool IsHearse {
		get { return spawningNPC != null && spawningNPC.GetComponent(typeof(FuneralNPC)) != null; }
	}
	
	public void Go() {
		started = true;
		StartCoroutine(Drive());
	}
	
	public void ForceLeave() {
		leaving = true;
		if (!started) {
			Finish();
		} else if (npc != null) {
			RemoveNPC(npc);
			npc = null;
		}
	}
	
	/* Drives node to node; at the first wait node the NPC gets out and the car waits until it is gone. */
	IEnumerator Drive() {
		CarNode[] nodes = carPath.path;
		bool served = false;
		for (int i = 1; i < nodes.Length; i++) {
			while (!Funeralgoer.MoveTowards(transform, nodes[i].transform.position, speed)) {
				yield return null;
			}
			if (nodes[i].wait && !served && !leaving) {
				served = true;
				PlaceNPC();
				while (npc != null && !leaving) {
					yield return null;
				}
			}
		}
		Finish();
	}
	
	void PlaceNPC() {
		npc = Grid.PlaceItem(spawnLocation, spawningNPC);
		JobNPC jobNPC = (JobNPC)npc.GetComponent(typeof(JobNPC));
		if (jobNPC) {
			jobNPC.job = job;
		}
		FuneralNPC funeralNPC = (FuneralNPC)npc.GetComponent(typeof(FuneralNPC));
		if (funeralNPC) {
			funeralNPC.job = job;
			funeralNPC.bossFuneral = bossFuneral;
			funeralNPC.spawnLocation = spawnLocation;
		}
	}
	
	void Finish() {
		if (finished) return;
		finished = true;
		if (IsHearse) {
			FuneralScheduler.NotifyDone(carPath);
		} else if (job != null && !Car.carQueue.HasOtherCar(this)) {
			JobScheduler.roadInUse = false;
		}
		Car.carQueue.RemoveCar(this);
		Destroy(gameObject);
	}
	
	/* Takes an NPC item off its square and out of the world. */
	public static void RemoveNPC(Component npc) {
		SquareItem item = (SquareItem)npc.GetComponent(typeof(SquareItem));
		if (item && item.square && item.square.item == item) {
			item.square.item = null;
		}
		Destroy(npc.gameObject);
	}
}
