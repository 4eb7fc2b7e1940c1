/*
 * Runs one funeral for a hearse's NPC. Begin either starts a ceremony, goes straight to the
 * report, or removes the NPC. A ceremony spawns the chosen mourners at the spawn square, walks
 * them to reachable squares beside the grave or boss structure, waits for all of them, shows the
 * soulstream for the set duration, calls Burial, sends them back and then runs Report. Report
 * pauses time and pushes the menu state, and OnGUI's Okay button calls CloseReport, which undoes
 * both, finishes the job and removes the NPC. InitializeStatics must run before Begin, since every
 * funeral shares the prefabs and timings it sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Funerals/Funeral")]
public class Funeral : MonoBehaviour {
	
	static Funeralgoer[] funeralgoers;
	static Funeralgoer priest;
	/// <summary>
	/// Seconds between mourners setting off, both to the grave and back, and seconds the ceremony
	/// stands at the grave.
	/// </summary>
	static float arriveSpacing, leaveSpacing, duration;
	static Soulstream soulstream;
	static int tutorialIndex;
	
	/// <summary>
	/// Distance on the ground plane, since ZombieNear drops y.
	/// </summary>
	public static float zombieSightDistance = 6f;
	
	FuneralNPC npc;
	Job job;
	BossJob boss;
	IntVector2 spawn;
	bool showReport;
	Vector2 scroll;
	
	public static void InitializeStatics(Funeralgoer[] funeralgoers, Funeralgoer priest, float arriveSpacing, float leaveSpacing,
			float duration, Soulstream soulstream, int tutorialIndex) {
		Funeral.funeralgoers = funeralgoers;
		Funeral.priest = priest;
		Funeral.arriveSpacing = arriveSpacing;
		Funeral.leaveSpacing = leaveSpacing;
		Funeral.duration = duration;
		Funeral.soulstream = soulstream;
		Funeral.tutorialIndex = tutorialIndex;
	}
	
	/* The free squares beside the grave that a path reaches from the spawn point. */
	public static List<Square> ValidSquares(Grave grave, IntVector2 from) {
		return Beside(grave.graveSquares, from);
	}
	
	static List<Square> Beside(Square[] squares, IntVector2 from) {
		List<Square> beside = new List<Square>();
		foreach (Square g in squares) {
			// Each grave square's 3x3 neighbourhood, the grave squares included; Reachable filters
			// out impassable ones. A 1x2 grave yields at most 12 distinct squares (3x4), with the
			// Contains check dropping the overlaps.
			for (int x = -1; x <= 1; x++) {
				for (int y = -1; y <= 1; y++) {
					Square s = Grid.GetSquare(g.location + new IntVector2(x, y));
					if (s != null && !beside.Contains(s)) beside.Add(s);
				}
			}
		}
		return Reachable(beside, from);
	}
	
	static List<Square> Reachable(List<Square> squares, IntVector2 from) {
		List<Square> result = new List<Square>();
		// If the spawn is off the grid, the list is empty, so Choose(0) picks nobody and no one
		// walks.
		if (Grid.GetSquare(from) == null) return result;
		foreach (Square s in squares) {
			// Builds one NPCPath per candidate square, so cost grows with the number of
			// candidates.
			if (s.Passable && !new NPCPath(from, s.location, 0f).Failed) result.Add(s);
		}
		return result;
	}
	
	public void Begin(FuneralNPC npc) {
		this.npc = npc;
		job = npc.job;
		spawn = npc.spawnLocation;
		if (npc.bossFuneral) {
			boss = JobManager.CurrentBossJob();
			if (boss != null && boss.state == BossState.Unlocked) {
				StartCoroutine(Ceremony(BossSquares(), BossFocus()));
			} else if (boss != null && boss.state == BossState.Buried) {
				StartCoroutine(Report());
			} else {
				CarController.RemoveNPC(npc);
			}
		} else if (job == null) {
			CarController.RemoveNPC(npc);
		} else if (job.FuneralArrival(spawn)) {
			// When FuneralArrival returns false, the ceremony is skipped and only the report
			// shows.
			StartCoroutine(Ceremony(ValidSquares(job.grave, spawn), job.grave.gravePit.position));
		} else {
			StartCoroutine(Report());
		}
	}
	
	List<Square> BossSquares() {
		Rect r = boss.structure.funeralSquares;
		return Reachable(new List<Square>(Grid.FlattenSquareArray(GridSelection.GetSquaresFromSelection(r))), spawn);
	}
	
	Vector3 BossFocus() {
		Square s = Grid.GetSquare((IntVector2)boss.structure.soulstreamSquare);
		// Falls back to the structure's own position when the soulstream square is off the grid.
		return s != null ? s.transform.position : boss.structure.transform.position;
	}
	
	/* Mourners and priest walk to the grave one after another, stand with the soulstream, bury, and walk back. */
	IEnumerator Ceremony(List<Square> spots, Vector3 focus) {
		Vector3 home = Grid.GetSquare(spawn).transform.position;
		// Nearest to the focus first, so the priest, chosen[0], gets the closest spot.
		spots.Sort(delegate(Square a, Square b) {
			return (a.transform.position - focus).sqrMagnitude.CompareTo((b.transform.position - focus).sqrMagnitude);
		});
		
		List<Funeralgoer> walkers = new List<Funeralgoer>();
		// Choose never returns more than spots.Count, so spots[i] stays in range.
		List<Funeralgoer> chosen = Choose(spots.Count);
		for (int i = 0; i < chosen.Count; i++) {
			Funeralgoer goer = (Funeralgoer)Instantiate(chosen[i], home, Quaternion.identity);
			walkers.Add(goer);
			goer.StartCoroutine(goer.WalkTo(spots[i].transform.position, focus));
			yield return new WaitForSeconds(arriveSpacing);
		}
		// Destroyed walkers are null and no longer hold the ceremony up.
		while (walkers.Exists(delegate(Funeralgoer g) { return g != null && !g.arrived; })) {
			yield return null;
		}
		
		Soulstream soul = soulstream ? (Soulstream)Instantiate(soulstream, focus, Quaternion.identity) : null;
		yield return new WaitForSeconds(duration);
		if (job != null) {
			// The flag only ever turns on; a zombie seen at any earlier step is kept.
			job.sawZombie = job.sawZombie || ZombieNear(focus);
			job.Burial();
		} else {
			boss.Burial();
		}
		if (soul) soul.End();
		
		// The exit is the first reachable square around the spawn, in the loop's order from
		// (-1,-1); with none, mourners walk straight home.
		List<Square> exits = Beside(new Square[] { Grid.GetSquare(spawn) }, spawn);
		Vector3 exit = exits.Count > 0 ? exits[0].transform.position : home;
		foreach (Funeralgoer goer in walkers) {
			if (!goer) continue;
			goer.StartCoroutine(goer.Leave(exit, home));
			yield return new WaitForSeconds(leaveSpacing);
		}
		// Leave destroys each walker, so this waits until all are back in the hearse.
		while (walkers.Exists(delegate(Funeralgoer g) { return g != null; })) {
			yield return null;
		}
		yield return StartCoroutine(Report());
	}
	
	/* The priest first, then mourners for this job's type, one per free spot. */
	List<Funeralgoer> Choose(int spots) {
		List<Funeralgoer> chosen = new List<Funeralgoer>();
		// The priest comes only when there is at least one spot.
		if (priest && spots > 0) chosen.Add(priest);
		List<Funeralgoer> pool = new List<Funeralgoer>();
		if (funeralgoers != null) {
			foreach (Funeralgoer g in funeralgoers) {
				// A jobType below 0 fits any job, and with no job, as at a boss funeral, every
				// mourner qualifies.
				if (g.jobType < 0 || job == null || g.jobType == job.type) pool.Add(g);
			}
		}
		// With 5 spots and the priest taking one, a job type whose value is 1 gives min(4, 3) = 3
		// mourners. Picks are random with replacement, so a prefab can repeat.
		int wanted = Mathf.Min(spots - chosen.Count, 2 + (job != null ? job.type : JobType.SUPERRICH));
		for (int i = 0; i < wanted && pool.Count > 0; i++) {
			chosen.Add(pool[Randomx.Index(pool.Count)]);
		}
		return chosen;
	}
	
	static bool ZombieNear(Vector3 focus) {
		foreach (Grave g in Grave.graves) {
			if (!g.zombie) continue;
			Vector3 d = g.zombie.transform.position - focus;
			d.y = 0f;
			if (d.magnitude < zombieSightDistance) return true;
		}
		return false;
	}
	
	IEnumerator Report() {
		// Holds the report back until a menu may open.
		while (!InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN)) {
			yield return null;
		}
		if (job != null) {
			job.CreateReport();
			if (job.tip > 0 && FuneralNPC.perfectFanfare) Player.audioSource.PlayOneShot(FuneralNPC.perfectFanfare);
		}
		showReport = true;
		// CloseReport and OnDisable both undo this pause and push.
		TimeManager.Pause();
		InterfaceStates.SetAndPush(InterfaceState.MENU);
	}
	
	void CloseReport() {
		showReport = false;
		TimeManager.UnPause();
		InterfaceStates.Pop();
		if (job != null) {
			// Lithodes drop only if the burial was valuable enough, reachable and still has a
			// grave.
			bool paid = job.valuableEnough && job.reachable && job.grave != null;
			JobManager.FinishJob(job);
			if (paid) DropLithodes();
		} else {
			boss.Complete();
		}
		Tutorials.Action(tutorialIndex);
		CarController.RemoveNPC(npc);
	}
	
	/* The burial's lithode crystals land on the squares around the grave for the player to pick up. */
	void DropLithodes() {
		LithodeRewards rewards = LithodeRewards.instance;
		if (!rewards || !rewards.lithodeEffect) return;
		List<Square> spots = ValidSquares(job.grave, spawn);
		int count = LithodeRewards.LithodesForBurial(job);
		// With no free spots nothing drops; 5 lithodes over 3 spots put two each on the first two.
		for (int i = 0; i < count && spots.Count > 0; i++) {
			// Scatters each crystal within 0.3 of the square's centre on x and z.
			Vector3 jitter = new Vector3(Random.value - 0.5f, 0f, Random.value - 0.5f) * 0.6f;
			Instantiate(rewards.lithodeEffect, spots[i % spots.Count].transform.position + jitter, Quaternion.identity);
		}
	}
	
	void OnGUI() {
		if (!showReport) return;
		
		GUI.skin = GraveyardGUI.skin;
		GUI.depth = -1;
		
		// A centred 600x500 box; on a 1280x720 screen it starts at (340, 110).
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 250, 600, 500), GUI.skin.box);
		if (job != null) {
			JobNPC.Title(job.name);
			job.DisplayReport();
			if (job.tip > 0 && FuneralNPC.perfectLarge) GUILayout.Label(FuneralNPC.perfectLarge);
		} else {
			JobNPC.Title(boss.name);
			scroll = GUILayout.BeginScrollView(scroll);
			GUILayout.Label(boss.eulogy);
			GUILayout.EndScrollView();
		}
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		bool close = GUILayout.Button("Okay");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		// Called after EndArea, so every layout group is closed before the report goes away.
		if (close) CloseReport();
	}
	
	void OnDisable() {
		// If the object is disabled while the report is open, the pause and menu state would
		// otherwise stay on.
		if (showReport) {
			showReport = false;
			TimeManager.UnPause();
			InterfaceStates.Pop();
		}
	}
}
