/*
 * One possible dig find: its name, the prefab shown, and its percentage chance.
 */
using UnityEngine;

[System.Serializable]
public class DiggingReward {
	public string name = "";
	public GameObject visualPrefab;
	public float percentageChance;
}
