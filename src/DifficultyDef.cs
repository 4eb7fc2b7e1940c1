/*
 * Plain serializable record of the tuning numbers for one difficulty level, read through
 * Difficulty.Get() and listed in menus by its name field.
 */
using UnityEngine;

[System.Serializable]
public class DifficultyDef
{
    public string name;
    public int startingCash;
    public float repUpMultiplier;
    public float repDownMultiplier;
    public float markupMultiplier;
    public float likeBonus;
    public float dislikeBonus;
    public float resellValue;
    public float pathBonus;
    public float spaceBonus;
    public float perfectBonus;
    public float sawZombiePercentage;
    public int maxConcurrentJobs;
    public Texture medalGraphic;
}
