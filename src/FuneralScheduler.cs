/*
 * Sends hearses out on at most as many paths as hearsePath holds, using the first path and
 * location before the second. Funeral jobs wait in a first-in, first-out queue, and a boss funeral
 * is a single pending flag. Each Trigger spawns at most one hearse, boss first, whether it comes
 * from a registered funeral time or straight after a schedule call. NotifyDone frees a slot and,
 * for the first path, its location.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Funerals/FuneralScheduler")]
public class FuneralScheduler : MonoBehaviour, IEvent
{
    public static FuneralScheduler instance;

    public CarController hearse;
    public CarPath[] hearsePath;
    public SquareItemType funeralNPC;
    public SquareItemType bossFuneralNPC;

    public Vector2[] funeralNPCLocations;
    public float[] funeralTimes;

    private int locationsUsed = 0;
    private bool firstInUse = false;

    public bool bossFuneral = false;
    //Job to act upon when scheduled time arrives
    LinkedList<Job> scheduledFunerals;

    protected void Awake()
    {
        // Allocated before the singleton check, so every instance has a queue.
        scheduledFunerals = new LinkedList<Job>();

        if (!instance)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("Two instances of FuneralScheduler", this);
        }
    }

    protected void Start()
    {
        foreach (float timeStamp in funeralTimes)
        {
            TimeManager.RegisterEvent(timeStamp, 0, this);
        }
    }

    //Queue up another funeral
    public static void ScheduleFuneral(Job job)
    {
        instance.scheduledFunerals.AddLast(job);
        instance.Trigger(0);
    }

    //Register one boss funeral
    public static void ScheduleBossFuneral()
    {
        instance.bossFuneral = true;
        instance.Trigger(0);
    }

    //Delete queue
    public static void ClearSchedule()
    {
        instance.scheduledFunerals.Clear();
    }

    //Reset what is/isn't being used
    public static void ResetPaths()
    {
        instance.firstInUse = false;
        instance.locationsUsed = 0;
    }

    public static void NotifyDone(CarPath path)
    {
        instance.locationsUsed--;
        // Only path 0 is tracked by flag, and any other path just lowers the count.
        if (path == instance.hearsePath[0])
        {
            instance.firstInUse = false;
        }
    }

    //Load car using a new path
    public void Trigger(int id)
    {
        //Hearse
        if (bossFuneral && locationsUsed < hearsePath.Length)
        {
            // While every path is busy, a boss funeral keeps its flag and waits for a later
            // Trigger, since NotifyDone does not call Trigger.
            bossFuneral = false;
            CarController newCar = null;
            // With path 0 busy, path 1 and location 1 are taken without a check of their own, and
            // the locationsUsed cap limits how many are out. With two paths, calls take path 0 and
            // then path 1 (count 2), and a third call waits.
            if (!firstInUse)
            {
                IntVector2 loc = (IntVector2)funeralNPCLocations[0];
                newCar = Car.SpawnCar(hearse, hearsePath[0],
                    bossFuneralNPC, loc);
                firstInUse = true;
            }
            else
            {
                IntVector2 loc = (IntVector2)funeralNPCLocations[1];
                newCar = Car.SpawnCar(hearse, hearsePath[1],
                    bossFuneralNPC, loc);
            }
            newCar.bossFuneral = true;
            locationsUsed++;
        }
        else if (scheduledFunerals.Count > 0 && locationsUsed < hearsePath.Length)
        {
            // Jobs leave the queue in the order they were scheduled, and only once a path is free.
            Job scheduledFuneral = scheduledFunerals.First.Value;
            scheduledFunerals.RemoveFirst();

            CarController newCar = null;
            if (!firstInUse)
            {
                IntVector2 loc = (IntVector2)funeralNPCLocations[0];
                newCar = Car.SpawnCar(hearse, hearsePath[0],
                    funeralNPC, loc);
                firstInUse = true;
            }
            else
            {
                IntVector2 loc = (IntVector2)funeralNPCLocations[1];
                newCar = Car.SpawnCar(hearse, hearsePath[1],
                    funeralNPC, loc);
            }

            //Pass off current job to new car and register it
            newCar.job = scheduledFuneral;
            locationsUsed++;
        }
    }
}
