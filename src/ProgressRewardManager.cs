/*
 * Holds the scene's reward list behind a static instance. It reveals rewards in list order, saves
 * and restores each reward's status as XML keyed by name, and shows a menu where the player picks
 * one reward. AllowOnePrize plays a sound, opens the menu (pushing the menu interface state and
 * pausing time) and starts fireworks. OnGUI then draws the reward icons in a grid, with AVAILABLE
 * rewards as buttons. Clicking one activates it and closes the menu, and the menu also closes by
 * itself once no reward is AVAILABLE. Every static method dereferences instance, so Awake must
 * have run first.
 */
using System;
using System.Xml;
using UnityEngine;

public class ProgressRewardManager : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake sets this field. Later instances just log a message and stay unused by
    /// the static methods.
    /// </summary>
    private static ProgressRewardManager instance;
    private bool showMenu = false;

    public AudioClip newPrizeSound;


    public ProgressReward[] progressRewards;
    /// <summary>
    /// Next position that RevealNextPrizes reveals. It is saved and loaded with the rewards, and it
    /// can move past the end of the array because RevealPrize ignores out-of-range indices.
    /// </summary>
    private int nextPrizeIndex = 0;

    public int width = 700;
    public int height = 550;
    public int columns = 3;


    /// <summary>
    /// Writes one progressrewards element with a nextPrizeIndex attribute, plus one reward child
    /// per entry carrying its name and its status as the enum name. LoadFromXml parses that name
    /// back with Enum.Parse.
    /// </summary>
    public static void SaveToXml(XmlWriter writer)
    {
        writer.WriteStartElement("progressrewards");

        writer.WriteStartAttribute("nextPrizeIndex");
        writer.WriteValue(instance.nextPrizeIndex);
        writer.WriteEndAttribute();

        foreach (ProgressReward reward in instance.progressRewards)
        {
            writer.WriteStartElement("reward");
            writer.WriteStartAttribute("name");
            writer.WriteValue(reward.rewardName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("state");
            writer.WriteValue(reward.GetStatus().ToString());
            writer.WriteEndAttribute();
            writer.WriteEndElement();

        }
        writer.WriteEndElement();

    }

    /// <summary>
    /// The reader must already sit on the progressrewards element. Reward children are read until
    /// the first node with a different local name, then the end element is consumed. Statuses go
    /// through SetStatus, so loading an OWNED reward runs its effect again.
    /// </summary>
    public static void LoadFromXml(XmlReader reader)
    {
        if (reader.LocalName != "progressrewards")
        {
            Debug.LogError("Bad Xml state near progressrewards");
            return;
        }

        instance.nextPrizeIndex = int.Parse(reader.GetAttribute("nextPrizeIndex"));


        while (reader.Read())
        {
            if (reader.LocalName == "reward")
            {
                string rewardName = reader.GetAttribute("name");

                PrizeStatus status = (PrizeStatus)Enum.Parse(typeof(PrizeStatus), reader.GetAttribute("state"));

                foreach(ProgressReward reward in instance.progressRewards)
                {
                    // Only the first reward with a matching name is updated. A saved name that
                    // matches no reward is skipped.
                    if (reward.rewardName == rewardName)
                    {
                        reward.SetStatus(status);
                        break;
                    }
                }
            }
            else
            {
                break;
            }
        }

        reader.ReadEndElement();
    }


    /// <summary>
    /// An out-of-range index does nothing. For an OWNED reward, setting AVAILABLE runs Deactivate
    /// and removes its effect.
    /// </summary>
    public static void ResetAvailability(int i)
    {
        if (i >= instance.progressRewards.Length || i < 0)
        {
            return;
        }
        instance.progressRewards[i].SetStatus(PrizeStatus.AVAILABLE);
    }


    public static bool HasReward(int i)
    {
        if (i >= instance.progressRewards.Length || i < 0)
        {
            return false;
        }
        return (instance.progressRewards[i].GetStatus() == PrizeStatus.OWNED);
    }

    /// <summary>
    /// Example: with nextPrizeIndex 2 and num 3, prizes 2, 3 and 4 are revealed and the index ends
    /// at 5. The index advances even when a slot is out of range.
    /// </summary>
    public static void RevealNextPrizes(int num)
    {
        for(int i = 0; i < num; i++)
        {
            RevealPrize(instance.nextPrizeIndex++);
        }
    }

    public static void RevealPrize(int i)
    {
        if(i >= instance.progressRewards.Length || i < 0)
        {
            return;
        }
        instance.progressRewards[i].Reveal();
    }

    /// <summary>
    /// The menu stays open until an available reward is picked, or until OnGUI finds none left.
    /// </summary>
    public static void AllowOnePrize()
    {
        AudioSource.PlayClipAtPoint(instance.newPrizeSound, Vector3.zero);
        instance.OpenMenu();
        Fireworks.CreateShow(30);
    }

    private void Awake()
    {
        if (instance)
        {
            Debug.Log("Multiple instances of Reward Manager. One of them is on : " + name, this);
        }
        else
        {
            instance = this;
        }
    }

    private void OpenMenu()
    {
        // The showMenu flag keeps the state push and pause to a single time while the menu is
        // open. CloseMenu undoes both only if the menu was shown, which keeps them paired.
        if (InterfaceStates.AllowedAction(InterfaceAction.MENUOPEN) && !showMenu)
        {
            showMenu = true;
            InterfaceStates.SetAndPush(InterfaceState.MENU);
            TimeManager.Pause();
        }
    }

    private void CloseMenu()
    {
        if (showMenu)
        {
            showMenu = false;
            InterfaceStates.Pop();
            TimeManager.UnPause();
        }
    }


    private bool thereIsAPrizeToPick()
    {
        foreach(ProgressReward reward in progressRewards)
        {
            if(reward.GetStatus() == PrizeStatus.AVAILABLE)
            {
                return true;
            }
        }

        return false;
    }



    /// <summary>
    /// Editor helper that rotates the array right by one: [A, B, C] becomes [C, A, B].
    /// </summary>
    [ContextMenu("Fix Array")]
    public void FixArray()
    {

        ProgressReward lastOne = progressRewards[progressRewards.Length - 1];

        for (int i = progressRewards.Length - 2; i >= 0; i--)
        {
            progressRewards[i + 1] = progressRewards[i];
        }

        progressRewards[0] = lastOne;
    }


    void OnGUI()
    {
        if (!showMenu)
        {
            return;
        }

        // This check runs on every GUI pass, so the menu closes as soon as no AVAILABLE reward
        // remains.
        if (!thereIsAPrizeToPick())
        {
            Debug.Log("Reward menu was open but there were no available choices.");
            CloseMenu();
            return;
        }


        // Centres the box on screen. Example: on a 1280x720 screen with width 700 and height 550,
        // the box starts at x 290, y 85.
        Rect r = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
        GUILayout.BeginArea(r, "", GraveyardGUI.skin.GetStyle("PrizeBoxStyle"));

        GUILayout.BeginHorizontal();

        for (int i = 0; i < progressRewards.Length; i++)
        {
            ProgressReward reward = progressRewards[i];

            switch (reward.GetStatus())
            {
                case PrizeStatus.HIDDEN:
                case PrizeStatus.OWNED:
                    GUILayout.Label(reward.Icon(), GraveyardGUI.skin.GetStyle("PrizeOptionBoxStyle"));
                    break;
                case PrizeStatus.AVAILABLE:
                    if (GUILayout.Button(reward.Icon(), GraveyardGUI.skin.GetStyle("PrizeOptionBoxStyle")))
                    {
                        reward.Activate();
                        CloseMenu();
                    }
                    {
                        Rect lastRect = GUILayoutUtility.GetLastRect();
                        // GetLastRect gives coordinates relative to the area, so the area's
                        // top-left corner is passed to MouseOver as the offset.
                        IntVector2 offset = new IntVector2((Screen.width - width) / 2, (Screen.height - height) / 2);

                        if (GraveyardGUI.MouseOver(lastRect, offset))
                        {
                            Tooltips.Set(reward);
                        }
                        else
                        {
                            Tooltips.Unset(reward);
                        }
                    }

                    break;
            }

            // Starts a new row after every columns icons, but not after the last icon. Example:
            // with columns 3 and 7 rewards, rows break after i 2 and i 5, giving rows of 3, 3 and
            // 1.
            if (i % columns == columns - 1 && i != progressRewards.Length - 1)
            {
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
            }
        }

        GUILayout.EndHorizontal();


        GUILayout.EndArea();
    }
}
