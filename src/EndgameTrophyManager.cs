/*
 * Hides every trophy object at start, then shows one on request by exact GameObject name, logging
 * when no name matches.
 */
using UnityEngine;

public class EndgameTrophyManager : MonoBehaviour {
    public GameObject[] trophies;

    void Start()
    {
        foreach (GameObject g in trophies)
        {
            g.active = false;
        }
    }

    public void displayTrophy(string s)
    {
        foreach (GameObject g in trophies)
        {
            if (g.name == s)
            {
                g.active = true;
                return;
            }
        }
        Debug.Log("Tried to show trophy " + s + " but I couldn't find it in the scene.");
    }
}
