/*
 * Slot window shared by the potion list and the bag, chosen by slotWindowType. SetItem fills each
 * slot's itemInfo from an id array, looking up potions or materials by id range. AddBeh fires the
 * talk trigger for a newly added item. Opening and closing slide the window between hidPos and
 * targetPos, and a finished close recycles it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 药单和背包的窗口
/// </summary>
public class PotionBagSlotWindow : SlotWindow
{
    public enum SlotWindowType
    {
        Potion,
        Bag
    }

    public SlotWindowType slotWindowType;

    public Vector2 targetPos;
    public Vector2 hidPos;
    public AnimationCurve moveCurve;

    private RectTransform rect;

    protected override void Awake()
    {
        base.Awake();
        rect = GetComponent<RectTransform>();
    }

    protected override void SwitchNow(bool toOpen)
    {
        base.SwitchNow(toOpen);
        // An instant switch skips the slide and jumps straight to the end position.
        rect.anchoredPosition = open ? targetPos : hidPos;
    }

    protected override void Switch(bool toOpen)
    {
        // A slide still running is stopped first, so reversing mid-slide starts from where the
        // window is.
        if (moveCor != null)
        {
            StopCoroutine(moveCor);
        }
        if (toOpen)
        {
            group?.AllHide(this);
            // Only opening sets open immediately; closing clears it when the slide ends.
            open = toOpen;
        }
        moveCor = StartCoroutine(OpenIE(toOpen));
    }

    /// <summary>
    /// 设置物品对应的ID
    /// </summary>
    /// <param name="ids"></param>
    public override void SetItem(int[] ids)
    {
        // A null array empties every slot without calling the base fill.
        if (ids == null)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].itemInfo = null;
            }
            return;
        }
        base.SetItem(ids);
        if (slotWindowType == SlotWindowType.Potion)    // 药单的background设置为药剂的id
        {
            for (int i = 0; i < ids.Length; i++)
            {
                // An id of -1 marks an empty slot.
                if (ids[i] == -1)
                {
                    itemList[i].itemInfo = null;
                    continue;
                }
                // Potion ids are above 100; any other id stops the loop, leaving later slots
                // unchanged by it.
                if (ids[i] > 100)
                {
                    itemList[i].itemInfo = InfoMap.Instance.GetPotion(ids[i]);
                }
                else
                {
                    Debug.LogWarning("药剂信息获取有误！" + ids[i]);
                    return;
                }
            }
        }
        else if (slotWindowType == SlotWindowType.Bag)  // 背包的槽的background设置为药材的id
        {
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] == -1)
                {
                    itemList[i].itemInfo = null;
                    continue;
                }
                // In the bag, ids below 100 are materials and ids above 200 are keys; any other id
                // stops the fill.
                if (ids[i] < 100 || ids[i] > 200)
                {
                    itemList[i].itemInfo = InfoMap.Instance.GetMaterial(ids[i]);
                }
                else
                {
                    Debug.LogWarning("背包信息获取有误！");
                    return;
                }
            }
        }
    }

    public override void AddBeh(int itemID)
    {
        if (slotWindowType == SlotWindowType.Potion)
        {
            Talker.Instance.SetTrigger(TalkTrigger.GetPotion, itemID);
        }
        else if (slotWindowType == SlotWindowType.Bag)
        {
            // Bag ids above 200 fire the key trigger, and all other ids fire the material trigger.
            if (itemID > 200)
            {
                Talker.Instance.SetTrigger(TalkTrigger.GetKey, itemID);
                return;
            }
            Talker.Instance.SetTrigger(TalkTrigger.GetMaterial, itemID);
        }
    }

    protected IEnumerator OpenIE(bool toOpen)
    {
        float t = 0f;
        Vector2 diff = targetPos - hidPos;
        while (t < duration)
        {
            t += Time.deltaTime;
            float ratio;
            if (moveCurve != null)
            {
                // With duration 0.4 and a linear curve, at t = 0.1 the window has travelled a
                // quarter of diff.
                ratio = moveCurve.Evaluate(t / duration);
            }
            else
            {
                ratio = t / duration;
            }
            if (toOpen)
            {
                rect.anchoredPosition = hidPos + diff * ratio;
            }
            else
            {
                rect.anchoredPosition = targetPos - diff * ratio;
            }
            yield return 0;
        }
        rect.anchoredPosition = toOpen ? targetPos : hidPos;
        if (!toOpen)
        {
            // The window is recycled and marked closed only once the slide-out finishes.
            WM.RecycleTheWindow(this);
            open = false;
        }
        moveCor = null;
    }
}
