/*
 * Base window for a fixed set of item slots. On Awake it takes the SlotItemBase on the first
 * grandchild under each child, links it back to this window and counts the empty slots. AddItem
 * fills the first empty slot. Every recount stores emptySlotNum and calls SlotNumChanged, which
 * subclasses such as RefineWindow override along with the AddBeh and SetItem hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotWindow : WindowBase
{
  public Sprite emptySprite;
  public float duration = .2f;
  public int emptySlotNum;//空余栏位数量



  public bool ctrlAllow = true; //是否允许通过输入开关
  public List<SlotItemBase> itemList = new List<SlotItemBase>();

  public WindowBase discardPrompt;

  public FloatPrompt fullPrompt;

  /// <summary>
  /// Sets the open flag and cancels any move coroutine without going through Close, Open or WM.
  /// </summary>
  protected virtual void SwitchNow(bool toOpen)
  {
    open = toOpen;

    if (moveCor != null)
    {
      StopCoroutine(moveCor);
      moveCor = null;
    }

  }

  void Update()
  {
    GetTheWindow();
  }

  void GetTheWindow()
  {
    if (discardPrompt == null)
    {
      discardPrompt = WM.windowList["DiscardPrompt"];
    }

    if (fullPrompt == null)
    {
      fullPrompt = WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>();
    }

  }

  void InitItemList()
  {
    for (int i = 0; i < transform.childCount; i++)
    {
      if (transform.GetChild(i).childCount == 0)
      {
        Debug.Log(transform.GetChild(i));
      }
      SlotItemBase cur = transform.GetChild(i).GetChild(0).GetComponent<SlotItemBase>();
      if (cur != null)
      {
        itemList.Add(cur);
        cur.mainWindow = this;
      }
    }
    UpdateSlotNum();
  }

  public void ClearItem()
  {
    for (int i = 0; i < itemList.Count; i++)
    {
      itemList[i].itemInfo = null;
      itemList[i].UpdateSprite();
    }
    UpdateSlotNum();
  }

  public virtual void SetItem(int[] ids)
  {

  }

  public bool AddItem(ItemInfo item)
  {
    // A full window shows the full prompt and returns false, leaving the item with the caller.
    if (emptySlotNum == 0)
    {
      fullPrompt.Open("栏位已满");
      return false;
    }

    for (int i = 0; i < itemList.Count; i++)
    {
      if (itemList[i].itemInfo == null)
      {
        //寻找空栏位给物品
        itemList[i].itemInfo = item;
        itemList[i].UpdateSprite();
        break;
      }
    }
    // AddBeh gets the id before the recount, so subclass hooks run in that order.
    AddBeh(item.id);
    UpdateSlotNum();//这里更新空栏位球球数量
    return true;
  }

  public virtual void AddBeh(int itemID)
  {

  }

  public virtual void SlotNumChanged()
  {

  }

  public void UpdateSlotNum()//更新栏位球球数量
  {
    // With no slots it returns early, leaving emptySlotNum and SlotNumChanged untouched.
    if (itemList == null || itemList.Count == 0)
    {
      return;
    }
    int emptyCount = 0;

    for (int i = 0; i < itemList.Count; i++)
    {
      if (itemList[i].itemInfo == null)
      {
        emptyCount++;
      }
    }
    emptySlotNum = emptyCount;//把空余栏位赋值给emptySlotNum
    SlotNumChanged();//呼叫自己派生的各个类的派生方法（虽然变化时不用变化也不影响）

  }

  public override void Start()
  {
    base.Start();

    // base.Start has already called Switch(open); this then reapplies open and drops any move
    // coroutine.
    SwitchNow(open);
  }

  protected virtual void Awake()
  {
    InitItemList();
  }
}
