/*
 * Keeps the scene-wide job state: the queue of pending jobs, reputation and level, the scripted
 * early jobs and the chain of boss jobs, all reached through static methods that go through
 * instance. New jobs arrive through AddJob into a one-slot buffer that Update moves into the
 * queue. IncrementDay counts jobs and the active boss down each day, and FinishJob pays out,
 * adjusts reputation and clears the job. Reputation is a 0..1 value split into equal bands, one
 * per JobTypeDef; UpdateReputation holds it inside the current level's band until IncreaseLevel
 * moves the level up. OnGUI draws the queue each frame, and SaveToXml and LoadFromXml write and
 * read the state in one fixed element order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

[AddComponentMenu("Managers/Job Manager")]
	
public class JobManager : MonoBehaviour, ICursorOccluding
{
	/// <summary>
	/// Set by the first Awake; the static methods below read it, so they must not run before that
	/// Awake.
	/// </summary>
	public static JobManager instance;
	
	public List<Job> jobQueue;
	/// <summary>
	/// One-slot buffer filled by AddJob and emptied into jobQueue by the next Update.
	/// </summary>
	public Job waitingJob;
	
	// Boss
	public int bossJobIndex = -1;
	/// <summary>
	/// Days until the current boss job becomes available; reset to waitForBossDays whenever
	/// bossJobIndex advances, and counted down by IncrementDay.
	/// </summary>
	private int daysLeftUntilBoss;
	public int waitForBossDays = 3;
	/// <summary>
	/// Set when a level is bought while the current boss is Unlocked or Buried; NotifyBossComplete
	/// then carries out the deferred advance to the next boss.
	/// </summary>
	public bool waitingBoss;
	
	// Early jobs
	private int currentEarlyJob;
	/// <summary>
	/// True while a scripted early job is outstanding; set by AddJob, cleared by
	/// NotifyDoneEarlyJob, and it gates CurrentEarlyJob.
	/// </summary>
	private bool isEarlyJob;
	public EarlyJob[] earlyJobs;
	
	/// <summary>
	/// Overall progress in 0..1, divided into jobTypeDef.Length equal bands; the band for a given
	/// level spans level/Length to (level+1)/Length.
	/// </summary>
	public float reputation;
	/// <summary>
	/// Progress within the current band as a 0..1 fraction, refreshed by InstantSetRep through
	/// RepWithinRange.
	/// </summary>
	public float repLength;
	public int level;
	public bool debug;
	public TextAsset jobNamesSource;
	public string[] jobNames;
	/// <summary>
	/// Indexed by Job.type; its length sets the number of reputation bands and levels.
	/// </summary>
	public JobTypeDef[] jobTypeDef;
	public BossJob[] bossJobs;
	public SquareItemType[] preferencePossibilities;
	/// <summary>
	/// Maps a job type from 0 to 3 to the item types its preferences are drawn from; filled in
	/// Start.
	/// </summary>
	private Dictionary<int, List<SquareItemType>> preferenceDictionary = new Dictionary<int, List<SquareItemType>>();
	/// <summary>
	/// Cursor into the shuffled jobNames for scripted jobs; wraps back to 0 after the last name.
	/// </summary>
	private int nextNameIndex = 0;
	
	public Texture2D checkMark, redX;
	
	public JobReportItem noGraveReport;
	public JobReportItem notReachableReport;
	public JobReportItem tooCheapReport;
	public JobReportItem pathReport;
	public JobReportItem unconnectedPathReport;
	public JobReportItem spaceReport;
	public JobReportItem zombiesReport;
	public JobReportItem normalReport;
	public JobReportItem perfectGraveReport;
	
	// Destination Gui
	public int jobListWidth = 310;
	public int jobBossBoxHeight = 140;
		
	private int graveyardPopulation = 0;

	/// <summary>
	/// Writes the state as a flat sequence of elements. LoadFromXml reads them back by position, so
	/// adding, removing or reordering an element here must be mirrored there.
	/// </summary>
	public static void SaveToXml(XmlWriter writer)
	{
		writer.WriteStartElement("level");
		writer.WriteValue(instance.level);
		writer.WriteEndElement();

		writer.WriteStartElement("reputation");
		writer.WriteValue(instance.reputation);
		writer.WriteEndElement();

		writer.WriteStartElement("population");
		writer.WriteValue(instance.graveyardPopulation);
		writer.WriteEndElement();

		writer.WriteStartElement("bossJobIndex");
		writer.WriteValue(instance.bossJobIndex);
		writer.WriteEndElement();
		
		writer.WriteStartElement("waitingBoss");
		writer.WriteValue(instance.waitingBoss);
		writer.WriteEndElement();

		writer.WriteStartElement("daysLeftUntilBoss");
		writer.WriteValue(instance.daysLeftUntilBoss);
		writer.WriteEndElement();
		
		writer.WriteStartElement("currentEarlyJob");
		writer.WriteValue(instance.currentEarlyJob);
		writer.WriteEndElement();
		
		writer.WriteStartElement("isEarlyJob");
		writer.WriteValue(instance.isEarlyJob);
		writer.WriteEndElement();
		
		// Each queued job writes its own element; a job still held in waitingJob is not in
		// jobQueue yet, so it is not written.
		writer.WriteStartElement("jobqueue");
		foreach (Job j in instance.jobQueue)
		{
			j.SaveToXml(writer);
		}
		
		writer.WriteEndElement();
		
		// Boss jobs are stored as attributes keyed by array index, so a save restores correctly
		// only against the same bossJobs ordering.
		writer.WriteStartElement("bossJobs");
		for (int i = 0; i < instance.bossJobs.Length; i++)
		{
			BossJob bj = JobManager.GetBossJob(i);
			writer.WriteStartElement("bossJob");
			writer.WriteStartAttribute("index");
			writer.WriteValue(i);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("daysLeft");
			writer.WriteValue(bj.daysLeft);
			writer.WriteEndAttribute();
			
			writer.WriteStartAttribute("state");
			writer.WriteValue(bj.state.ToString());
			writer.WriteEndAttribute();
			
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}
	
	/// <summary>
	/// Each scalar is read by consuming the start tag, taking the text node's Value, stepping past
	/// the text, then consuming the end tag. The element names must come in SaveToXml's order, or
	/// ReadStartElement throws.
	/// </summary>
	public static void LoadFromXml(XmlReader reader)
	{
		reader.ReadStartElement("level");
		instance.level = int.Parse(reader.Value);
		reader.Read();
		reader.ReadEndElement();
		
		reader.ReadStartElement("reputation");
		// Goes through InstantSetRep so that repLength is recomputed from the loaded reputation
		// and level, which is why level is read first.
		InstantSetRep(XmlConvert.ToSingle(reader.Value));
		reader.Read();
		reader.ReadEndElement();
		
		reader.ReadStartElement("population");
		GraveyardPopulation = int.Parse(reader.Value);
		reader.Read();
		reader.ReadEndElement();
		
		reader.ReadStartElement("bossJobIndex");
		instance.bossJobIndex = int.Parse(reader.Value);
		reader.Read();
		reader.ReadEndElement();
		
		reader.ReadStartElement("waitingBoss");
		instance.waitingBoss = bool.Parse(reader.Value);
		reader.Read();
		reader.ReadEndElement();
		
		reader.ReadStartElement("daysLeftUntilBoss");
		instance.daysLeftUntilBoss = int.Parse(reader.Value);
		reader.Read();
		reader.ReadEndElement();
		
		reader.ReadStartElement("currentEarlyJob");
		instance.currentEarlyJob = int.Parse(reader.Value);
		reader.Read();
		reader.ReadEndElement();
		
		reader.ReadStartElement("isEarlyJob");
		instance.isEarlyJob = bool.Parse(reader.Value);
		reader.Read();
		reader.ReadEndElement();
		
		// Replaces the queue rather than appending to it. An empty jobqueue element has no end
		// tag, so a single Read steps past it and the loop is skipped. Otherwise each Read lands
		// either on a job element, which is handed to Job.LoadFromXml, or on the closing tag,
		// which ends the loop.
		if (reader.LocalName == "jobqueue")
		{
			instance.jobQueue.Clear();
			bool empty = reader.IsEmptyElement;
			
			if (empty)
			{
				reader.Read();
			}
			
			while (!empty)
			{
				if (!reader.Read())
				{
					break;
				}
				
				if (reader.LocalName == "job")
				{
					Job loadJob = new Job();
					loadJob.LoadFromXml(reader);
					instance.jobQueue.Add(loadJob);
				}
				else if (reader.LocalName == "jobqueue" && reader.NodeType == XmlNodeType.EndElement)
				{
					reader.ReadEndElement();
					break;
				}
				else
				{
					Debug.LogError("Not supposed to reach this " + reader.LocalName + " " + reader.NodeType.ToString());
					break;
				}
			}
		}
		else
		{
			Debug.LogError("Unexpected Xml State near jobqueue: token "+reader.LocalName);
		}
		
		// Follows the same pattern as the queue, but boss jobs already exist in bossJobs, so only
		// their state and day counter are overwritten. An index outside the array is skipped.
		if (reader.LocalName == "bossJobs")
		{
			bool empty = reader.IsEmptyElement;
			
			if (empty)
			{
				reader.Read();
			}
			
			while (!empty)
			{
				if (!reader.Read())
				{
					break;
				}
				
				if (reader.LocalName == "bossJob")
				{
					int index = int.Parse(reader.GetAttribute ("index"));
					int daysleft = int.Parse (reader.GetAttribute ("daysLeft"));
					BossState bossState = (BossState)Enum.Parse(typeof(BossState),reader.GetAttribute ("state"));
					
					BossJob currentBossJob = JobManager.GetBossJob (index);
					
					if (currentBossJob != null)
					{
						currentBossJob.LoadState(bossState);
						currentBossJob.daysLeft = daysleft;
					}
				}
				else if (reader.LocalName == "bossJobs" && reader.NodeType == XmlNodeType.EndElement)
				{
					reader.ReadEndElement();
					break;
				}
				else
				{
					Debug.LogError("Not supposed to reach this " + reader.LocalName + " " + reader.NodeType.ToString());
					break;
				}
			}
		}
		else
		{
			Debug.LogError("Unexpected Xml State near bossJobs: token "+reader.LocalName);
		}
	}
	
	
	public static Job GenerateJob()
	{
		return instance.GenerateJobInternal();
	}
	
	public static Job GenerateSpecificJob(int wealth, SquareItemType[] likes, SquareItemType[] dislikes)
	{
		return instance.GenerateSpecificJobInternal(wealth, likes, dislikes);
	}
	
	/// <summary>
	/// Sets reputation directly, bypassing UpdateReputation's band clamping, and recomputes
	/// repLength.
	/// </summary>
	public static void InstantSetRep(float x)
	{
		instance.reputation = x;
		instance.repLength = RepWithinRange();
	}

	/// <summary>
	/// True when reputation sits on the boundary of a level not yet bought, so further gains are
	/// held until IncreaseLevel is called. FinishJob uses this to drop the Reputation + label.
	/// </summary>
	public static bool ReputationIsLocked()
	{
		for (int i = 0; i < instance.jobTypeDef.Length; i++)
		{
			if (ReadyToBuyLevel(i))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// A medal for level n is reached once reputation is at or past the start of band n; for
	/// example, with 4 types level 2 needs 0.5.
	/// </summary>
	public static bool HasMedal(int level)
	{
		return instance.reputation >= ((1.0f / instance.jobTypeDef.Length) * level);
	}
		
	/// <summary>
	/// Example with 4 types at level 1 and reputation 0.375: (0.375 - 0.25) * 4 = 0.5, which is
	/// halfway through the band.
	/// </summary>
	public static float RepWithinRange()
	{
		return (instance.reputation - ((float)instance.level / instance.jobTypeDef.Length)) * instance.jobTypeDef.Length;
	}

	/// <summary>
	/// Uses Mathf.Approximately because reputation reaches the boundary through float arithmetic or
	/// through the snap in UpdateReputation. The level check stops the current level from counting
	/// as buyable.
	/// </summary>
	public static bool ReadyToBuyLevel(int level)
	{
		return Mathf.Approximately(instance.reputation, (1.0f / instance.jobTypeDef.Length) * level) && instance.level != level;
	}
	
	public static int GetLevel()
	{
		return instance.level;
	}

	/// <summary>
	/// Does nothing unless reputation is parked on the next boundary. Once the level rises, the
	/// boss chain advances at once, unless the current boss is Unlocked or Buried; in that case
	/// waitingBoss defers the advance to NotifyBossComplete.
	/// </summary>
	public static void IncreaseLevel()
	{
		if (ReadyToBuyLevel(instance.level + 1))
		{
			instance.level++;
			
			BossJob current = JobManager.CurrentBossJob();
			
			if (current == null || (current.state != BossState.Unlocked && current.state != BossState.Buried))
			{
				if (instance.bossJobIndex < instance.bossJobs.Length - 1)
				{
					instance.bossJobIndex++;
					instance.daysLeftUntilBoss = instance.waitForBossDays;

					// Relies on the ordering of BossState: a previous boss still at Selling or
					// earlier when the next one starts is marked Failed.
					if (instance.bossJobIndex > 0 && instance.bossJobs[instance.bossJobIndex - 1].state <= BossState.Selling)
					{
						instance.bossJobs[instance.bossJobIndex - 1].state = BossState.Failed;
					}
				}
			}
			else
			{
				instance.waitingBoss = true;
			}
			
			// Both reward calls run on every level increase, whether or not the boss chain
			// advanced.
			ProgressRewardManager.RevealNextPrizes(2);
			ProgressRewardManager.AllowOnePrize();
		}
	}
	
	// Finishing job increases rep, failing job decreases rep
	public static void UpdateReputation(Job j, bool success)
	{
		// The type's base delta is shifted by 0.01 for each type above the current level, or
		// lowered by 0.01 for each type below it. The result is then scaled by the difficulty
		// multiplier for a gain or a loss.
		float adjustment = 0.0f;
		
		if (success)
		{
			adjustment = j.GetTypeDef().reputationUp;
		}
		else
		{
			adjustment = j.GetTypeDef().reputationDown;
		}
		
		int difference = j.type - GetLevel();
		adjustment += difference * 0.01f;
		
		if (success)
		{
			adjustment *= Difficulty.Get().repUpMultiplier;
		}
		else
		{
			adjustment *= Difficulty.Get().repDownMultiplier;
		}
		
		// Adjustments stop once reputation reaches 1.0.
		if (instance.reputation < 1.0f)
		{
			instance.reputation += adjustment;
		}
		
		// Restrict to level boundaries to avoid over-passing the THRESHOLD to next level.
		int currentLevel = GetLevel();
		
		// Clamping keeps reputation inside the current band, so it cannot pass a level boundary
		// before IncreaseLevel, and a failure cannot drop it below the floor of the band already
		// bought. Example: 4 types, level 1, reputation 0.48, success on a type-2 job with
		// reputationUp 0.02 and multiplier 1. The adjustment is 0.02 + 0.01 = 0.03, giving 0.51,
		// which is clamped to 0.5.
		float bounds = 1.0f / instance.jobTypeDef.Length;
		
		// When the value already sits on the next boundary, it is snapped to the exact boundary
		// product.
		if (ReadyToBuyLevel(currentLevel + 1))
		{
			instance.reputation = (currentLevel + 1) * bounds;
		}
		else
		{
			instance.reputation = Mathf.Clamp(instance.reputation, currentLevel * bounds, (currentLevel + 1) * bounds);
		}
	}
	
	/// <summary>
	/// Queues the job through waitingJob rather than jobQueue, so it appears in the queue on the
	/// next Update. While scripted jobs remain, the job is marked as the outstanding early job.
	/// </summary>
	public static void AddJob(Job j)
	{
		instance.waitingJob = j;
		
		if (!EarlyJobsDone())
		{
			instance.isEarlyJob = true;
		}
	}
	
	public static void RemoveJob(Job j)
	{
		instance.jobQueue.Remove(j);
	}

	/// <summary>
	/// Any finish, paid or failed, advances the early-job index when CurrentEarlyJob reports one. A
	/// job pays out only when it is valuable enough, reachable and has a grave. Otherwise it costs
	/// reputation, and its grave, if any, is reset.
	/// </summary>
	public static void FinishJob(Job job)
	{
		if (CurrentEarlyJob() != null)
		{
			NotifyDoneEarlyJob();
		}
		
		if (job.valuableEnough && job.reachable && job.grave != null)
		{
			UpdateReputation(job, true);
			RemoveJob(job);
			
			// Important to calculate this before removing the bodies, since "job" still references them.
			job.scoreAtFuneral = job.ClampFuneralScore();
			job.Finish();
			
			// The payout is the clamped funeral score plus the tip.
			int score = job.scoreAtFuneral + job.tip;		
			Player.AddMoney(score, true, false);

			// The reputation line is left off while reputation is held at a boundary, since it did
			// not rise.
			string str = "$" + GraveyardGUI.Cash(score) + (ReputationIsLocked() ? "" : "\nReputation +");
			Color c = new Color(0.1f, 0.6f, 0.1f, 1.0f);
			UpNumber.Create(str, c, Player.transform.position);
		}
		else
		{
			UpdateReputation(job, false);
			RemoveJob(job);
			job.Finish();
			UpNumber.Create("$0\nReputation -", Color.red, Player.transform.position);
			
			// This should only occur if the player has failed to bury the job's grave before it's due.
			if (job.grave != null)
			{
				// Case where the character has been moved into the field and then left uncompleted.
				job.grave.job = null;
				// Together with clearing grave.job above, these lines return the grave to an
				// unassigned, unfinished state, make its headstone collectible and remove its
				// coffin.
				job.grave.headStone.collectible = true;
				job.grave.assigned = false;
				job.grave.finished = false;
				Destroy(job.grave.coffin.gameObject);
				job.grave.happiness = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Runs the once-per-day countdowns for the active boss and for every queued job.
	/// </summary>
	public static void IncrementDay()
	{
		// If one of the Boss jobs are active:
		if (instance.bossJobIndex != -1)
		{
			BossJob b = GetBossJob(instance.bossJobIndex);
			
			// A boss whose days have run out fails unless it is already Unlocked, Buried or
			// Complete. Otherwise its counter drops, except while it is Unreachable, when it waits
			// on daysLeftUntilBoss instead.
			if (b.daysLeft <= 0 && b.state != BossState.Unlocked && b.state != BossState.Buried && b.state != BossState.Complete)
			{
				b.Fail();
			}
			else if (b.state != BossState.Unreachable)
			{
				b.daysLeft--;
			}
			
			instance.daysLeftUntilBoss--;
			
			// When the wait after a level-up ends, an Unreachable boss is made available.
			if (instance.daysLeftUntilBoss <= 0 && b.state == BossState.Unreachable)
			{
				CurrentBossJob().MakeAvailable();
			}
		}
		
		// Jobs are collected here and removed after the loop, because removing from jobQueue
		// inside the foreach would throw. A job with no grave on its due day is handed to
		// FuneralScheduler; every other job, including reserved ones, counts down.
		List<Job> forRemoval = new List<Job>();
		
		foreach (Job j in instance.jobQueue)
		{
			if (j.grave == null && j.daysLeft == 0)
			{
				FuneralScheduler.ScheduleFuneral(j);
				forRemoval.Add(j);
			}
			else
			{
				j.daysLeft--;
			}
		}
		
		foreach (Job removeJob in forRemoval)
		{
			RemoveJob(removeJob);
		}
	}
	
	/// <summary>
	/// Returns null before the first boss (index -1) or past the end of bossJobs.
	/// </summary>
	public static BossJob CurrentBossJob()
	{
		if (instance.bossJobIndex < 0 || instance.bossJobIndex >= instance.bossJobs.Length)
		{
			return null;
		}
		
		return instance.bossJobs[instance.bossJobIndex];
	}
	
	public static BossJob GetBossJob(int index)
	{
		if (index < 0 || index >= instance.bossJobs.Length)
		{
			return null;
		}
		
		return instance.bossJobs[index];
	}
	
	/// <summary>
	/// Completes the advance deferred by IncreaseLevel; it does nothing if no level was bought
	/// while the boss was pending.
	/// </summary>
	public static void NotifyBossComplete()
	{
		if (instance.waitingBoss)
		{
			instance.waitingBoss = false;
			
			if (instance.bossJobIndex < instance.bossJobs.Length - 1)
			{
				instance.bossJobIndex++;
				instance.daysLeftUntilBoss = instance.waitForBossDays;
			}
		}
	}

	public static bool EarlyJobsDone()
	{
		return instance.currentEarlyJob >= instance.earlyJobs.Length;
	}
	
	/// <summary>
	/// Builds the scripted job at currentEarlyJob; callers must check EarlyJobsDone first, or the
	/// array index is out of range.
	/// </summary>
	public static Job GenerateNextEarlyJob()
	{
		return GenerateSpecificJob(instance.earlyJobs[instance.currentEarlyJob].wealth, instance.earlyJobs[instance.currentEarlyJob].likes, instance.earlyJobs[instance.currentEarlyJob].dislikes);
	}

	public static void NotifyDoneEarlyJob()
	{
		instance.currentEarlyJob++;
		instance.isEarlyJob = false;
	}

	/// <summary>
	/// Returns jobQueue[0] only while the early-job flag is set and scripted jobs remain; it
	/// returns null when the queue is empty.
	/// </summary>
	public static Job CurrentEarlyJob()
	{
		if (EarlyJobsDone() || !instance.isEarlyJob)
		{
			return null;
		}

		// Should be only one early job at a time, in slot 0
		if (instance.jobQueue.Count > 0)
		{
			return instance.jobQueue[0];
		}

		return null;
	}

	/// <summary>
	/// Ends the scripted sequence by clearing the flag and setting the index to 3.
	/// </summary>
	public static void MoveToLastEarlyJob()
	{
		instance.isEarlyJob = false;
		instance.currentEarlyJob = 3;
	}
	
	public static int GraveyardPopulation
	{
		get
		{
			return instance.graveyardPopulation;
		}
		set
		{
			instance.graveyardPopulation = value;
		}
	}
	
	public static void IncrementPopulation()
	{
		instance.graveyardPopulation++;
	}

	/// <summary>
	/// The name list takes one text line per name and is shuffled once here. A second JobManager
	/// logs a message and leaves instance unchanged, but it still builds its own queue and name
	/// list.
	/// </summary>
	void Awake()
	{
		jobNames = jobNamesSource.text.Split('\n');
		
		jobNames = Randomx.ShuffleStringArray(jobNames);
		
		jobQueue = new List<Job>();
		
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Debug.Log("Two instances of JobManager: one on " + name);
		}

		Debug.Log("Level Updater");
		// Also initialises the LevelUpdater statics from every LevelUpdater found in the scene.
		LevelUpdater[] updaters = (LevelUpdater[])FindObjectsOfType(typeof(LevelUpdater));
		LevelUpdater.InitializeStatics(updaters);
	}
	
	void Start()
	{
		// Lets the cursor system query OccludesPosition.
		InterfaceStates.RegisterCursorOcclusion(this);

		// initialize preference dictionary
		preferenceDictionary[0] = new List<SquareItemType>();
		preferenceDictionary[1] = new List<SquareItemType>();
		preferenceDictionary[2] = new List<SquareItemType>();
		preferenceDictionary[3] = new List<SquareItemType>();
		
		// Buckets each preference item by its Wealth. A non-negative Wealth goes into that single
		// type, while a Wealth of -n goes into types n-1 through 3, since 3 - (4 + Wealth) = n -
		// 1. For example, Wealth -2 gives startingIndex 1, so the item goes into types 1, 2 and 3.
		// A Wealth above 3 has no bucket, and the resulting exception is caught and logged.
		foreach (SquareItemType s in preferencePossibilities)
		{
			if (s.Wealth <= -1)
			{
				int startingIndex = 3 - (4 + s.Wealth);
				
				for (int i = startingIndex; i < 4; i++)
				{
					preferenceDictionary[i].Add(s);
				}
			}
			else
			{
				try
				{
					preferenceDictionary[s.Wealth].Add(s);
				}
				catch (Exception e)
				{
					Debug.Log(s.FullName + " " + e);
				}
			}
				
		}
	}

	void Update()
	{
		// Moving waitingJob here means a job passed to AddJob shows up in jobQueue one frame
		// later.
		if (waitingJob != null)
		{
			jobQueue.Add(waitingJob);
			HelpScreen.Touch();
			waitingJob = null;
		}
		
		// Debug cheat: each press of Y applies the reputation gain of a successful, freshly
		// generated job.
		if (debug && Input.GetKeyDown(KeyCode.Y) && Player.cheatsEnabled)
		{
			UpdateReputation(GenerateJobInternal(), true);
		}
	}

	/// <summary>
	/// Scripted jobs take names in shuffled order, wrapping with the modulo below. The wealth
	/// argument becomes the job type directly, and every job gets two days.
	/// </summary>
	Job GenerateSpecificJobInternal(int wealth, SquareItemType[] likes, SquareItemType[] dislikes)
	{
		Job j = new Job();
		j.name = jobNames[nextNameIndex++];
		
		nextNameIndex %= jobNames.Length;
		
		j.daysLeft = 2;
		
		j.type = wealth;
		
		j.likes = likes;
		j.dislikes = dislikes;
		
		return j;
	}
	
	// Generates a job given a Job pool
	[ContextMenu ("GenerateJob")]
	Job GenerateJobInternal()
	{
		// The type is picked around the current reputation: x adds normal noise scaled by 0.23,
		// and the first band whose upper edge exceeds x wins. Example with 4 types, reputation 0.4
		// and a sample of 0.5: x = 0.515, which is below 0.75 but not below 0.5, so the type is 2.
		// A negative x lands in type 0, and an x above 1 gives the top type.
		Job j = new Job();
		j.name = jobNames[Randomx.Index(jobNames.Length)];
		j.daysLeft = 2;
		
		if (reputation <= 1.0)
		{
			float x = reputation + .23f * Randomx.NormalDistribution();
			
			for (int i = 0; i < jobTypeDef.Length; i++)
			{
				if (x < (i + 1) * (1.0f / jobTypeDef.Length))
				{
					j.type = i;
					break;
				}
			}
			
			if (x > 1)
			{
				j.type = jobTypeDef.Length - 1;
			}
		}
		
		// Makes three draws from the type's bucket. A repeated item is skipped, so a job can end
		// up with fewer than three preferences. Each new item becomes a like or a dislike by coin
		// flip, except that a new third draw is forced to be a like when no like has been added
		// yet.
		List<SquareItemType> joblikes = new List<SquareItemType>();
		List<SquareItemType> jobdislikes = new List<SquareItemType>();
		bool secondLike = true;
		
		for (int k = 0; k < 3; k++)
		{
			SquareItemType s = preferenceDictionary[j.type][Randomx.Index(preferenceDictionary[j.type].Count)];
			if (!joblikes.Contains(s) && !jobdislikes.Contains(s))
			{
				if (UnityEngine.Random.value < 0.5f || (k == 2 && secondLike == true))
				{
					joblikes.Add(s);
					secondLike = false;
				}
				else
				{
					jobdislikes.Add(s);
				}
			}
		}
		
		j.likes = joblikes.ToArray();
		j.dislikes = jobdislikes.ToArray();
		return j;
	}
	
	/// <summary>
	/// Draws the job list in a column at the right edge: an optional boss box first, then one box
	/// per queued job in queue order.
	/// </summary>
	void OnGUI()
	{
		if (!InterfaceStates.AllowedAction(InterfaceAction.SHOWGAMEGUI))
		{
			return;
		}
		
		bool spaceForBoss = false;
		
		GUI.skin = GraveyardGUI.skin;
		GUI.depth = -10;

		// Job List
		Rect jobRect = new Rect(Screen.width - jobListWidth - 10, 10, jobListWidth, Screen.height - 20);
		
		GUILayout.BeginArea(jobRect);
		
		int index = 0;
		
		if (bossJobIndex != -1)
		{
			BossJob b = JobManager.GetBossJob(bossJobIndex);
			
			// The boss box appears only when the boss is set to show in the queue; when it does,
			// every job's hover rectangle shifts down by jobBossBoxHeight.
			if (b.showInJobQueue)
			{
				spaceForBoss = true;
				GUILayout.BeginVertical("JobBox_Special");
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					
					GUI.contentColor = Color.black;
						GUILayout.Label(b.name, "Header");
					
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					
					if (b.state == BossState.Buried)
					{
						GUILayout.Label(new GUIContent(), "GoToGate");
					}
					else if (b.state == BossState.Unlocked)
					{
						GUILayout.Label(new GUIContent(), "Reserved");
					}
					else
					{
						GUILayout.Label("Days Left: " + b.daysLeft);
					}
					
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();

					bool hasMoney = false;
					
					BossState state = GetBossJob(bossJobIndex).state;
					// Relies on the ordering of BossState: from InTransit onward, the lithode icon
					// shows as filled instead of an empty slot.
					if (state >= BossState.InTransit)
					{
						hasMoney = true;
					}
					
					GUILayout.Label("", (hasMoney) ? "lithodeSmall" : "lithodeSmallSlot");
					GUILayout.Label("x " + GetBossJob(bossJobIndex).requiredLithodes);
					GUILayout.FlexibleSpace();
					
					GUILayout.EndHorizontal();
					
				GUILayout.EndVertical();
			}
		}

		GUI.contentColor = Color.white;
		foreach (Job j in jobQueue)
		{
			// Set to colored box for valuability
			string styleString = "Box";
			
			// The colour compares the reserved grave's current score against the type's price
			// range: below lowerPrice is red, above upperPrice is yellow, and within the range is
			// green. Unreserved jobs use the plain box.
			if (j.grave != null)
			{
				int score = Value.ScoreGrave(j.grave, j);
				
				bool underTop = (score <= instance.jobTypeDef[j.type].upperPrice);
				bool overBottom = (score >= instance.jobTypeDef[j.type].lowerPrice);
				
				styleString = "JobBox_" + (!overBottom ? "Red" : (!underTop ? "Yellow" : "Green"));
			}
			
			GUILayout.BeginVertical(styleString);
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				
				GUILayout.Label(j.name, "Header");
				
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				
				GUILayout.Label(("$" + GraveyardGUI.Cash(jobTypeDef[j.type].lowerPrice)) + " - " + ("$" + GraveyardGUI.Cash(jobTypeDef[j.type].upperPrice)));
				
				GUILayout.FlexibleSpace();
				
				if (j.grave == null)
				{
					if (j.daysLeft == 1)
					{
						GUILayout.Label("Due Tomorrow");
					}
					else if (j.daysLeft == 0)
					{
						GUILayout.Label("Due Today!");
					}
					else
					{
						GUILayout.Label("Days Left: " + j.daysLeft);
					}
				}
				else if (j.state == JobState.Buried)
				{
					GUILayout.Label(new GUIContent(), "GoToGate");
				}
				else
				{
					GUILayout.Label(new GUIContent(), "Reserved");
				}
				
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();

				// The hover test assumes each job box is 100 pixels tall, starting 10 pixels from
				// the top and offset by the boss box; these numbers must match the drawn layout.
				Rect tipRect = new Rect(0, 0, jobListWidth, 80);
				if (GraveyardGUI.MouseOver(tipRect, new IntVector2(Screen.width - this.jobListWidth - 10, 10 + 100*index + ((spaceForBoss) ? jobBossBoxHeight : 0))))
				{
					Tutorials.Action(Tutorials.instance.mouseOverJobPaneIndex);
					GraveyardGUI.EverythingElse(false);
					GraveyardGUI.IconLikesList(j.likes, true, false, j);
					GraveyardGUI.IconLikesList(j.dislikes, false, false, j);
					
				}
			
				GUILayout.EndVertical();
			
			index++;
		}
		
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Uses the same rectangle arithmetic as OnGUI's hover test, so the two must change together.
	/// </summary>
	public bool OccludesPosition(Vector2 position)
	{
		bool spaceForBoss = bossJobIndex != -1 && GetBossJob(bossJobIndex).showInJobQueue;
		for (int i = 0; i < jobQueue.Count; i++)
		{
			Rect tipRect = new Rect(0, 0, jobListWidth, 80);
			if (GraveyardGUI.MouseOver(tipRect, new IntVector2(Screen.width - this.jobListWidth - 10, 10 + 100*i + ((spaceForBoss) ? jobBossBoxHeight : 0))))
			{
				return true;
			}
		}
		
		return false;
	}
}

/// <summary>
/// Inspector-editable name, description and icon, exposed through INamed's read-only properties.
/// </summary>
[Serializable]
public class JobReportItem : INamed
{
	public string shortName;
	public string fullName;
	public string description;
	public Texture2D icon;
	
	public string ShortName
	{
		get
		{
			return shortName;
		}
	}
	
	public string FullName
	{
		get
		{
			return fullName;
		}
	}
	
	public Texture2D Icon
	{
		get
		{
			return icon;
		}
	}
	
	public string Description
	{
		get
		{
			return description;
		}
	}
}

/// <summary>
/// Price range and reputation deltas for one job type. reputationDown is negative by default, so
/// UpdateReputation adds it directly.
/// </summary>
[Serializable]
public class JobTypeDef
{
	public string typeName;
	public int lowerPrice;
	public int upperPrice;
	public float reputationUp = 0.02f;
	public float reputationDown = -0.02f;
}
