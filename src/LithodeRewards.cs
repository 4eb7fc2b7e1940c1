/*
 * Works out the lithodes paid for a burial and holds the pickup and effect assets, reached through
 * a static instance.
 */
using UnityEngine;

[AddComponentMenu("Scripts/LithodeRewards")]
public class LithodeRewards : MonoBehaviour
{
	public static LithodeRewards instance;

	public int maxBonus;
	
	public Transform lithodeEffect;
	public SquareItemType lithodePickup;
	public int[] lithodesPerGraveForLevel = new int[]{15, 15, 20, 20};

	public static int LithodesForBurial(Job j)
	{
		JobTypeDef def = j.GetTypeDef();

		// Example: maxBonus 10, range 100 to 300, score 250 gives 0.75, so 7 after truncation.
		int percentBonus = (int)(instance.maxBonus * Mathf.Clamp01(Mathf.InverseLerp(def.lowerPrice, def.upperPrice, j.scoreAtFuneral)));

		return instance.lithodesPerGraveForLevel[JobManager.GetLevel()] + percentBonus;
	}	
	
	void Awake()
	{
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Debug.LogError("Two Instances of Lithode Rewards, one on ", this);
		}
	}
}
