/*
 * Spawns the cars that bring new jobs and boss jobs to the graveyard, on a schedule of times
 * registered with TimeManager. Each registered time calls Trigger with its index, except the last,
 * which gets -1 and spawns nothing. Trigger first forces any car still on a road to leave. It then
 * asks JobManager for a scripted tutorial job, the next early job, or a random job while fewer
 * than three are queued, and spawns a car carrying it. The static road flags, reset in Awake,
 * record whether a car is on each road.
 */
using UnityEngine;

[AddComponentMenu("Tests/JobScheduler")]
public class JobScheduler : MonoBehaviour, IEvent
{
	public static bool roadInUse;
	public static bool bossRoadInUse;
	
	public CarPath carPath;
	public CarPath bossCarPath;
	
	public SquareItemType[] jobNPCs;
	public SquareItemType bossJobNPC;
	public SquareItemType endGameNPC;
	
	public Vector2 jobNPCLocation;
	public Vector2 bossJobNPCLocation;
	
	CarController curCar = null;
	CarController bossCar = null;
	
	public float[] jobTimes;
	
	public int firstDayFirstJob;
	public SquareItemType[] firstDayLikes;
	public SquareItemType[] firstDayDislikes;
	
	public int firstDaySecondJob = 7;
	public SquareItemType[] firstDaySecondLikes;
	public SquareItemType[] firstDaySecondDislikes;
	
	public void Awake()
	{
		bossRoadInUse = false;
		roadInUse = false;
	}
	
	protected void Start ()
	{
		for (int i = 0; i < jobTimes.Length; i++)
		{
			TimeManager.RegisterEvent(jobTimes[i], (i != jobTimes.Length - 1) ? i : -1, this);
		}
	}
	
	public void Trigger(int id)
	{
		// On tutorial day 1, every time except the two scripted job slots and the final -1 is
		// ignored.
		if (TimeManager.instance.day == 1 && Tutorials.instance.ShowTutorials() && id != -1 && id != firstDayFirstJob && id != firstDaySecondJob)
		{
			return;
		}
		
		if (roadInUse)
		{
			if (curCar != null)
			{
				curCar.ForceLeave();
			}
			else
			{
				// It's possible for something to happen to a car in the road (i.e. destroyed) and the bool to remain true, meaning no more cars can spawn!
				// Let's set it back to false if the car doesn't exist anymore!
				roadInUse = false;
			}
		}
		
		if (id == -1 && bossRoadInUse)
		{
			if (bossCar != null)
			{
				bossCar.ForceLeave();
			}
			
			bossRoadInUse = false;
		}
		
		if (id >= 0)
		{
			Job newJob = null;

			if (!JobManager.EarlyJobsDone())
			{
				if (TimeManager.instance.day == 1 && Tutorials.instance.ShowTutorials())
				{
					if (id == firstDayFirstJob)
					{
						newJob = JobManager.GenerateSpecificJob(0, firstDayLikes, firstDayDislikes);
					}
					else if (id == firstDaySecondJob)
					{
						newJob = JobManager.GenerateSpecificJob(0, firstDaySecondLikes, firstDaySecondDislikes);
					}
					else
					{
						return;
					}
				}
				else if (JobManager.CurrentEarlyJob() == null)
				{
					newJob = JobManager.GenerateNextEarlyJob();
				}
			}
			else if (JobManager.instance.jobQueue.Count < 3)
			{
				newJob = JobManager.GenerateJob();
			}
			
			if (newJob != null)
			{
				curCar = Car.SpawnCar(Car.RandomCar(newJob.type), carPath, jobNPCs[Tutorials.instance.ShowTutorials() ? 0 : Randomx.Index(jobNPCs)], (IntVector2)jobNPCLocation);
				curCar.job = newJob;
				roadInUse = true;
			}
			
			// Boss job
			BossJob b = JobManager.CurrentBossJob();
			if (b != null && b.state == BossState.Available && !bossRoadInUse)
			{
				bossCar = Car.SpawnCar(b.carType, bossCarPath, bossJobNPC, (IntVector2)bossJobNPCLocation);
				bossRoadInUse = true;
			}

			// Endgame job
			if (JobManager.instance.reputation == 1.0f && DayEndScreen.LastGiftBought && !bossRoadInUse && !EndgameManager.AbleToOfferEndgame())
			{
				bossCar = Car.SpawnCar(b != null ? b.carType : Car.RandomCar(SquareItemType.SuperRichNPC), bossCarPath, endGameNPC, (IntVector2)bossJobNPCLocation);
				bossRoadInUse = true;
			}
		}
	}
}
