/*
 * Drives a delivery van on the in-game clock: three timed events take turns spawning the van along
 * its path with its NPC and sending it away. A cleanup hook resets that toggle so the next arrival
 * spawns a fresh van.
 */
using UnityEngine;

[System.Serializable]
public class Reward
{
    public string name;
    public int cost;
    public Texture collected;
    public Texture notCollected;
    public Renderer renderer;
    public SubbedAudioClip clip;
    public int lockLevel;
}

[AddComponentMenu("Tests/DeliveryScheduler")]
public class DeliveryScheduler : MonoBehaviour, IEvent, ICleanup
{
    public float arrivalHour = 8f;
    public float departHour = 17f;
    public float firstDayArrivalHour = 999f;

    public CarController deliveryVan;
    public CarPath deliveryPath;
    public Vector2 deliveryNPCLocation;
    public SquareItemType deliveryNPC;

    CarController van;

    private bool away = true;

	protected void Start()
	{
        TimeManager.RegisterEvent(arrivalHour, 0, this);
        TimeManager.RegisterEvent(firstDayArrivalHour, 1, this);
        TimeManager.RegisterEvent(departHour, 2, this);
        TimeManager.RegisterCleanup(this);
	}

    /// <summary>
    /// Id 0 is skipped on day 1, and id 1 fires only on day 1. Every call that gets past this check
    /// flips away, so each day an arrival must come before the departure (id 2).
    /// </summary>
    public void Trigger(int id)
    {
        if ((id == 0 && TimeManager.instance.day == 1) || 
            (id == 1 && TimeManager.instance.day > 1))
        {
            return;
        }

        if (away)
        {
            van = Car.SpawnCar(deliveryVan, deliveryPath, deliveryNPC,
                (IntVector2)deliveryNPCLocation);
        }
        else if (van != null)
        {
            van.ForceLeave();
        }
        away = !away;
    }

    public void Cleanup()
    {
        away = true;
    }

    public void CleanupForLoad()
    {
        Cleanup();
    }
}
