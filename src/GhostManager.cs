/*
 * Spawns ghosts at two registered times of day: weak ghosts scattered over finished graves, then
 * one mother ghost at its prefab's own placement.
 */
using UnityEngine;

[AddComponentMenu("Game Controllers/Ghost Manager")]
public class GhostManager : MonoBehaviour, IEvent
{
    public GhostMovement wimpyGhostPrefab;
    public GhostMovement motherGhostPrefab;
    public float wimpyGhostTime = 18f;
    public float motherGhostTime = 23.9f;

    protected void Start()
    {
        TimeManager.RegisterEvent(wimpyGhostTime, 0, this);
        TimeManager.RegisterEvent(motherGhostTime, 1, this);
    }

    public void Trigger(int id)
    {
        if (id == 0)
        {
            //spawn at least 2 ghosts per level (until the 10th level)
            //so amounts are 2, 10, 18, 26, ...
            int goalAmount = JobManager.GetLevel() * 8 + 2;
            // The target is spread over all graves, but only finished ones roll, so fewer ghosts
            // may appear. At level 1 with 40 graves, 10 / 40 gives 0.25 per grave. At 1 or more,
            // every finished grave spawns a ghost.
            float probability = (float)(goalAmount * 1.0) / Grave.graves.Count;
            foreach (Grave g in Grave.graves)
            {
                if (g.finished && Random.value < probability)
                {
                    //spawn ghosts regardless of whether coffin is there
                    GhostMovement ghost = (GhostMovement)Instantiate(wimpyGhostPrefab, g.gravePit.position + Vector3.up * 1.6f, g.gravePit.rotation);
                    // Keeps the new ghost from colliding with the pit it rises out of.
                    Physics.IgnoreCollision(g.gravePit.collider, ghost.collider);
                }
            }
        }

        else
        {
            Instantiate(motherGhostPrefab, motherGhostPrefab.transform.position, motherGhostPrefab.transform.rotation);
        }
    }
}
