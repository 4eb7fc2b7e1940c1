/*
 * Gives the player a random dig reward. A coroutine shows the reward's prefab over the player
 * while the interface is held in an animating state. It then pays money with coin particles or
 * hands over an old boot.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/DiggingRewards")]
public class DiggingRewards : MonoBehaviour
{
    public DiggingReward[] diggingRewards;
    public SquareItemType oldboot;
    public ParticleEmitter coinParticles;

    public IEnumerator Reward()
    {
        DiggingReward reward = PickReward();
        Player.tools.SwitchTool("Hand");
        // The prefab sits 2 units above the player and is parented to them, so it follows the
        // player during the 2-second wait.
        GameObject vPrefab = (GameObject)Instantiate(reward.visualPrefab, Player.transform.position + Vector3.up * 2f, Quaternion.identity);
        vPrefab.transform.parent = Player.transform;
        InterfaceStates.SetAndPush(InterfaceState.ANIMATING);
        yield return new WaitForSeconds(2f);
        InterfaceStates.Pop();
        Destroy(vPrefab);

        RewardEffect(reward);
    }

    void RewardEffect(DiggingReward diggingReward)
    {
        // Rewards are matched by name only, and any other name does nothing.
        switch(diggingReward.name)
        {
            case "money3":
                Tutorials.ShowTip("digCash");
                Player.AddMoney(3);
                coinParticles.Emit(3);
                break;

            case "money10":
                Tutorials.ShowTip("digCash");
                Player.AddMoney(10);
                coinParticles.Emit(10);
                break;

            case "money15":
                Tutorials.ShowTip("digCash");
                Player.AddMoney(15);
                coinParticles.Emit(15);
                break;

            case "oldboot":
                Tutorials.ShowTip("boot");
                Player.tools.SwitchTool("Hand");
                Player.SetHolding(oldboot.CreateInstance(Vector3.zero, Quaternion.identity));
                break;

            default:
                break;
        }
    }

    DiggingReward PickReward()
    {
        // Chances add up as fractions of 1. With 0.5, 0.3, 0.2 and a roll of 0.65, the running
        // total of 0.5 fails and 0.8 picks the second entry.
        float percent = Random.value;
        float runningTotal = 0;
        for (int i = 0; i < diggingRewards.Length; ++i)
        {
            runningTotal += diggingRewards[i].percentageChance;
            if (percent < runningTotal)
            {
                return diggingRewards[i];
            }
        }
        // Reached only when the roll is not below the sum of all chances, and then the first entry
        // is used.
        return diggingRewards[0];
    }
}
