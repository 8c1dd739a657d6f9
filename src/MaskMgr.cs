/*
 * Singleton that enables and colours a full-screen Image. SetMask and CloseMask record what
 * callers want, and Update settles it against the RoomMgr buffs every frame. externMask records
 * that a caller wants the mask, curColor holds its colour, and isBuff tells CloseMask whether a
 * buff still needs the image shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen tint: the Sight and TimeStop buffs force buffColor, else an open mask shows curColor,
/// else it is hidden.
/// </summary>
public class MaskMgr : MonoBehaviour
{

    private static MaskMgr instance;
    public Color defaultColor, buffColor;
    /// <summary>
    /// isBuff is only refreshed in Update, so CloseMask sees the value from the last frame.
    /// </summary>
    bool isBuff = false;
    bool externMask = false;
    Image image;
    Color curColor;

    public static MaskMgr Instance
    {
        get
        {
            return instance;
        }
    }

    public void Init()
    {
        // Clearing isBuff before CloseMask disables the image even during a buff; Update turns it
        // back on next frame if the buff is still active.
        isBuff = false;
        externMask = false;
        curColor = defaultColor;
        CloseMask();
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        image = GetComponent<Image>();
    }

    /// <summary>
    /// The colour applies at once, but during a buff Update replaces it with buffColor; curColor
    /// returns once the buffs end.
    /// </summary>
    public void SetMask(Color color)
    {
        externMask = true;
        if (!image.enabled)
        {
            image.enabled = true;
        }
        curColor = color;
        image.color = color;
    }

    public void SetMask()
    {
        externMask = true;
        if (!image.enabled)
        {
            image.enabled = true;
        }
        curColor = defaultColor;
        image.color = defaultColor;
    }

    public void CloseMask()
    {
        // curColor becomes fully transparent, and the image stays enabled if a buff currently
        // needs it.
        curColor = new Color(0, 0, 0, 0);
        externMask = false;
        if (!isBuff)
        {
            image.enabled = false;
        }
    }

    /// <summary>
    /// Runs every frame and overrides SetMask colours while Sight or TimeStop is on.
    /// </summary>
    private void Update()
    {
        // Buffs take priority over an external mask, but SetMask state is kept and shown again
        // once the buffs clear.
        if (RoomMgr.Instance.buffList[(int)RoomMgr.BuffType.Sight] ||
            RoomMgr.Instance.buffList[(int)RoomMgr.BuffType.TimeStop])
        {
            isBuff = true;
            if (!image.enabled)
            {
                image.enabled = true;
            }
            image.color = buffColor;
        }
        else if (externMask)
        {
            if (!image.enabled)
            {
                image.enabled = true;
            }
            isBuff = false;
            image.color = curColor;
        }
        else
        {
            isBuff = false;
            if (image.enabled)
            {
                image.enabled = false;
            }
        }
    }
}
