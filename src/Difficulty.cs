/*
 * Holds the chosen difficulty as an index into a designer-set array of DifficultyDef entries.
 * Static accessors read it through one persistent instance, and the index is saved and loaded as a
 * single XML attribute.
 */
using UnityEngine;
using System.Xml;

public class Difficulty : MonoBehaviour
{
    static public int loadScreenDifficulty = -1;
    public static Difficulty instance;

    public int difficulty;
    public DifficultyDef[] difficultyDefinitions;

    public static DifficultyDef Get()
    {
        // Assumes difficulty is a valid index into difficultyDefinitions.
        return instance.difficultyDefinitions[instance.difficulty];
    }

    public static string[] GetDifficultyNames()
    {
        string[] names = new string[instance.difficultyDefinitions.Length];
        int i = 0;
        foreach (DifficultyDef def in instance.difficultyDefinitions)
        {
            names[i++] = def.name;
        }
        return names;
    }

    public static Texture MedalGraphic(int i)
    {
        return instance.difficultyDefinitions[i].medalGraphic;
    }

    public static void SaveToXml(XmlWriter writer)
    {
        writer.WriteStartElement("difficulty");
        writer.WriteStartAttribute("index");
        writer.WriteValue(instance.difficulty);
        writer.WriteEndAttribute();
        writer.WriteEndElement();
    }

    public static void LoadFromXml(XmlReader reader)
    {
        if (reader.LocalName == "difficulty")
        {
            // Convert.ToInt32 turns a missing index attribute (null) into 0. Read then moves the
            // reader past this element.
            instance.difficulty = System.Convert.ToInt32(reader.GetAttribute("index"));
            reader.Read();
        }
        else
        {
            Debug.LogError("Unexpected Xml State near difficulty : token " + reader.LocalName);
        }
    }

    public static void ApplyLoadScreenDifficulty()
    {
        // A value of -1 means no choice is pending. A pending choice is applied once, resets the
        // player's starting cash and is then cleared.
        if (loadScreenDifficulty != -1)
        {
            instance.difficulty = loadScreenDifficulty;
            Player.money = Get().startingCash;
            loadScreenDifficulty = -1;
        }
    }

    public void Awake()
    {
        // A later copy destroys its whole GameObject, so the static members keep using the first
        // instance.
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Start()
    {
        DontDestroyOnLoad(this);
    }
}
