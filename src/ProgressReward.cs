/*
 * Models one unlockable reward that moves between HIDDEN, AVAILABLE and OWNED, picks the icon that
 * matches its status, and applies or withdraws its game effect when it enters or leaves OWNED.
 * Reveal only lifts a hidden reward to AVAILABLE. Activate and Deactivate change the status and
 * also switch the effect chosen by type. SetStatus reaches any target status through these steps.
 * Moving to the same status does nothing, and each transition runs the matching effect steps once.
 * The tooltip members draw the description in a fixed box.
 */
using System;
using UnityEngine;

[Serializable]
public class ProgressReward : ITooltipped
{
    public string rewardName;
    public PrizeType type;

    public Texture icon_available;
    public Texture icon_unavailable;
    public Texture icon_owned;

    public string description;

    public SquareItemType[] MagicItemSet;
    public Tool powerUpTool;

    /// <summary>
    /// Every reward starts HIDDEN. Only Reveal, UnReveal, Activate and Deactivate change this
    /// field.
    /// </summary>
    private PrizeStatus status = PrizeStatus.HIDDEN;


    public void Reveal()
    {
        // Revealing an AVAILABLE or OWNED reward leaves it as it is, so a repeated reveal never
        // downgrades an owned reward.
        if (status == PrizeStatus.HIDDEN)
        {
            status = PrizeStatus.AVAILABLE;
        }
    }

    private void UnReveal()
    {
        status = PrizeStatus.HIDDEN;
    }

    public PrizeStatus GetStatus()
    {
        return status;
    }

    public Texture Icon()
    {
        // OWNED and any value outside the three listed cases both fall through to icon_owned.
        switch (status)
        {
            case PrizeStatus.HIDDEN:
                return icon_unavailable;
            case PrizeStatus.AVAILABLE:
                return icon_available;
            case PrizeStatus.OWNED:
            default:
                return icon_owned;
        }
    }

    /// <summary>
    /// Activate does not check the current status, so each call repeats the effect. For example,
    /// two calls on a MAGICSET reward add two of each item.
    /// </summary>
    public void Activate()
    {
        status = PrizeStatus.OWNED;
        EndgameManager.ShowTrophyAtEndgame(rewardName);


        switch (type)
        {
            case PrizeType.POWERUP:
                Debug.Log("Engaging Powerup :" + rewardName);
                powerUpTool.tractorMode = true;
                Tutorials.ShowTip("powerup");
                break;

            case PrizeType.MAGICSET:
                Debug.Log("Giving player magic set :" + rewardName);
                // Each entry adds one to the owned count of the stock entry for that item type, so
                // an item listed twice in MagicItemSet is granted twice.
                foreach(SquareItemType type in MagicItemSet)
                {
                    Stock.stock[type].owned += 1;
                }
                Tutorials.ShowTip("magicitem");
                break;

            case PrizeType.ZOMBGON:
                Debug.Log("Giving player zombgon");
                Player.tools.hasZombieGone = true;
                break;
        }

    }

    /// <summary>
    /// Deactivate turns the POWERUP and ZOMBGON effects back off and returns the status to
    /// AVAILABLE. MAGICSET counts granted by Activate are kept.
    /// </summary>
    void Deactivate()
    {
        status = PrizeStatus.AVAILABLE;
        EndgameManager.UnShowTrophyAtEndgame(rewardName);

        switch (type)
        {
            case PrizeType.POWERUP:
                Debug.Log("Un-engaging Powerup :" + rewardName);
                powerUpTool.tractorMode = false;
                break;

            case PrizeType.MAGICSET:
                break;

            case PrizeType.ZOMBGON:
                Debug.Log("removing zombgon");
                Player.tools.hasZombieGone = false;
                break;
        }

    }

    /// <summary>
    /// Example: going from OWNED to HIDDEN runs Deactivate, which removes the effect and sets
    /// AVAILABLE, then UnReveal. Going from HIDDEN to OWNED runs Reveal, then Activate.
    /// </summary>
    public void SetStatus(PrizeStatus newStatus)
    {
        if (newStatus == status)
        {
            return;
        }

        switch(status)
        {
            case PrizeStatus.HIDDEN:
                if (newStatus == PrizeStatus.OWNED)
                {
                    Reveal();
                    Activate();
                }

                if (newStatus == PrizeStatus.AVAILABLE)
                {
                    Reveal();
                }
                break;

            case PrizeStatus.AVAILABLE:
                if (newStatus == PrizeStatus.OWNED)
                {
                    Activate();
                }

                if (newStatus == PrizeStatus.HIDDEN)
                {
                    UnReveal();
                }

                break;

            case PrizeStatus.OWNED:
                if (newStatus == PrizeStatus.AVAILABLE)
                {
                    Deactivate();
                }

                if (newStatus == PrizeStatus.HIDDEN)
                {
                    Deactivate();
                    UnReveal();
                }

                break;

        }


    }

    public void Tooltip()
    {
        // The label is drawn at 260x110, inside the 300x150 size that TooltipSize reports.
        Rect r = new Rect(0, 0, 260, 110);
        GUI.Label(r, description);
    }

    public Vector2 TooltipSize()
    {
        Vector2 size = new Vector2(300, 150);
        return size;
    }

    public int Order
    {
        get
        {
            return 1;
        }
    }

    public Color TipColor
    {
        get
        { 
            return Color.white;
        }
    }
}
