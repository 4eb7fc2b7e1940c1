using UnityEngine;
using System.Collections;

[AddComponentMenu("Cars/CarController")]
public class CarController : MonoBehaviour, ICleanup {
	
	public CarPath carPath;
	public SquareItemType spawningNPC;
	public IntVector2 spawnLocation;
	public Job job;
	public bool bossFuneral;
	
	public float speed = 6f;
	
	bool started, leaving, finished, served;
	SquareItem npc;
	
	public bool Started {
		get { return started; }
	}
	
	bool IsHearse {
		get { return spawningNPC != null && spawningNPC.GetComponent(typeof(FuneralNPC)) != null; }
	}
	
	void Start() {
		TimeManager.RegisterCleanup(this);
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
		TimeManager.DeregisterCleanup(this);
		if (IsHearse) {
			FuneralScheduler.NotifyDone(carPath);
		} else if (job != null && !Car.carQueue.HasOtherCar(this)) {
			JobScheduler.roadInUse = false;
		}
		Car.carQueue.RemoveCar(this);
		Destroy(gameObject);
	}
	
	/* The day is over: the car leaves the road, unless a funeral is under way; a hearse whose funeral never began comes again. */
	public void Cleanup() {
		if (npc != null && npc.GetComponent(typeof(Funeral)) != null) return;
		bool waiting = IsHearse && (npc != null || !served);
		CleanupForLoad();
		if (waiting && bossFuneral) {
			FuneralScheduler.ScheduleBossFuneral();
		} else if (waiting && job != null) {
			FuneralScheduler.ScheduleFuneral(job);
		}
	}
	
	public void CleanupForLoad() {
		ForceLeave();
		Finish();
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
