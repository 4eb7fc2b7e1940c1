/*
 * Tracks a boss job through its BossState lifecycle, keeping queue visibility, the structure's
 * look, the player's lithodes and the funeral schedule in step. LoadState rebuilds these from a
 * saved state, and the other methods each make one transition.
 */
using System;

[Serializable]
public class BossJob
{
	public string name;
	public string introductionText;
	public string eulogy;
	public UnityEngine.Texture2D icon;

	public int daysLeft;
	public int requiredLithodes;
	public bool showInJobQueue;

	public BossStructure structure;
	public CarController carType;

	public BossState state;

	/// <summary>
	/// Restores without particles: the job is queued for Accepted, Unlocked or Buried, the
	/// structure is set for Unlocked, Buried or Complete, and the funeral is rescheduled for
	/// Unlocked or Buried.
	/// </summary>
	public void LoadState(BossState state) {
		this.state = state;

		if (state == BossState.Accepted || state == BossState.Unlocked || state == BossState.Buried) {
			showInJobQueue = true;
		} else {
			showInJobQueue = false;
		}

		if (state == BossState.Unlocked || state == BossState.Buried || state == BossState.Complete) {
			structure.SetInstantly(true);
		} else {
			structure.SetInstantly(false);
		}

		if (state == BossState.Unlocked || state == BossState.Buried) {
			FuneralScheduler.ScheduleBossFuneral();
		}

	}
	
	public bool CanUnlock() {
		return state == BossState.Accepted && !(Player.lithodes < requiredLithodes);
	}

	public void MakeAvailable() {
		state = BossState.Available;
		showInJobQueue = false;
	}

	public void Accept() {
		state = BossState.Accepted;
		showInJobQueue = true;
	}

	/// <summary>
	/// Spends requiredLithodes without checking the balance; CanUnlock is the test for that.
	/// </summary>
	public void Unlock() {
		state = BossState.Unlocked;
		showInJobQueue = true;

		Player.lithodes -= requiredLithodes;
		structure.SetNiceWithParticles();
		FuneralScheduler.ScheduleBossFuneral();
	}

	public void Burial() {
		state = BossState.Buried;
		JobManager.IncrementPopulation();
		showInJobQueue = true;
	}

	public void Complete() {
		state = BossState.Complete;
		JobManager.NotifyBossComplete();
		showInJobQueue = false;
	}

	public void Fail() {
		state = BossState.Failed;
		showInJobQueue = false;
	}
}
