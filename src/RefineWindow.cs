/*
 * Three-slot brewing window. When the slots are full, interacting starts a timed brew. The brew
 * discards the materials, hides the window, plays armature animation "2", shows a world-space
 * process bar and plays the pot sound. When the timer ends, the result from ComposeDetect waits in
 * targetItem until a later interaction moves it into the potion bag. isInArea and isRefing decide
 * whether the joystick interact button is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DordeNex.Manager;

public class RefineWindow : SlotWindow//制药窗口
{
  public float refineTime = 30;
  public AudioSource potAudio;//炼药音效

  [HideInInspector]
  public DragonBones.UnityArmatureComponent armature;//炼药动画

  public bool isInArea;//是否在区域内
  public bool isRefing;//是否在炼药

  public PotionInfo targetItem;// 制成的目标药剂

  public PotionBagSlotWindow bag;

  ProcessBar processBar;//流程条
  AbtainPrompt abtainPrompt;//获得提示

  Coroutine refineCor;

  public override void Start()
  {
    base.Start();
  }

  void Update()
  {
    GetTheWindow();
  }

  /// <summary>
  /// Each window is looked up by name in WM's window list only while it is still unset, and Update
  /// retries every frame.
  /// </summary>
  void GetTheWindow()
  {
    if (bag == null)
    {
      bag = WM.windowList["Bag"].GetComponent<PotionBagSlotWindow>();
    }

    if (abtainPrompt == null)
    {
      abtainPrompt = WM.windowList["AbtainPrompt"].GetComponent<AbtainPrompt>();
    }

    if (processBar == null)
    {
      processBar = WM.windowList["ProcessBar"].GetComponent<ProcessBar>();
    }
  }

  public void WindowInit()
  {
    isInArea = true;
    JoystickMgr.Instance.curEvents.AddListener(Interact);

    // An uncollected potion keeps interact enabled so it can be taken; otherwise interact is
    // enabled only when all slots are full and no brew is running.
    if (!isRefing && targetItem != null)//大坑，炼药以后打开就关闭了。
    {
      JoystickMgr.Instance.ChangeInteractable(true, false);//给一次打开，否则不能拿走药剂 
    }
    else
    {


      if (!isRefing && emptySlotNum == 0)
      {
        //药剂栏满则关闭
        JoystickMgr.Instance.ChangeInteractable(true, false);
      }
      else
      {
        JoystickMgr.Instance.ChangeInteractable(false, false);
      }
    }
    // During a brew, or while a result waits, the slot window is closed by force, past any refusal
    // from WM.
    if (isRefing || targetItem != null)
    {
      Close(true);
    }


  }

  public void WindowExit()
  {
    isInArea = false;
  }

  void AllDiscard()
  {
    for (int i = 0; i < itemList.Count; i++)
    {
      itemList[i].Discard();
    }
  }

  public PotionInfo ComposeDetect()
  {

    // Recipes need exactly three material slots; any other count yields null rather than the
    // fallback potion.
    if (itemList.Count != 3)
    {
      Debug.LogWarning("材料栏位不为3！！");
      return null;
    }
    List<ItemInfo> materialsList = new List<ItemInfo>();
    for (int i = 0; i < itemList.Count; i++)
    {
      materialsList.Add(itemList[i].itemInfo);
    }
    // Sorting by id makes slot order irrelevant: ids 7, 3, 5 are checked as 3, 5, 7.
    materialsList.Sort(ItemInfo.CompareItemInfo);

    for (int i = 0; i < InfoMap.Instance.potions.Count; i++)
    {
      if (InfoMap.Instance.potions[i].Judge(materialsList[0].id, materialsList[1].id, materialsList[2].id))
      {
        return InfoMap.Instance.potions[i];
      }
    }
    return InfoMap.Instance.fakePotion;
  }


  /// <summary>
  /// Full reset: stops sound and timer, discards the slots, drops any result and hides the bar;
  /// isInArea is left as it is.
  /// </summary>
  public void Init()
  {
    isRefing = false;
    potAudio.Stop();
    if (refineCor != null) StopCoroutine(refineCor);
    AllDiscard();
    targetItem = null;
    if (armature != null && armature.animation != null) armature.animation.Play("0", -1);
    processBar.Close();
  }

  public override void SlotNumChanged()//材料发生变化时候
  {
    // Ignored during a brew while the player is in range, so interact stays disabled as
    // StartRefing set it.
    if (isInArea && isRefing)
    {
      return;
    }

    // Full slots enable interact and show "1"; three empty slots show "0"; a partial fill shows
    // "1". Both non-full cases disable interact while the player is in range.
    if (emptySlotNum == 0)
    {
      JoystickMgr.Instance.ChangeInteractable(true, false);
      if (armature != null)
      {
        if (armature.animation?.GetState("1") != null)
        {
          armature.animation.Play("1", -1);
        }
      }
    }
    else if (emptySlotNum == 3)
    {
      if (isInArea)
        JoystickMgr.Instance.ChangeInteractable(false, false);
      if (armature != null)
      {
        if (armature.animation?.GetState("0") != null)
        {
          armature.animation.Play("0", -1);
        }
      }
    }
    else
    {
      if (isInArea)
        JoystickMgr.Instance.ChangeInteractable(false, false);
      if (armature != null)
      {
        if (armature.animation?.GetState("1") != null)
        {
          armature.animation.Play("1", -1);
        }
      }

    }

  }

  public void Interact()
  {
    //开始炼药
    if (isRefing) { return; }
    if (targetItem != null)
    {


      //获得物品
      PotionBagSlotWindow bag = WM.windowList["Potion"]?.GetComponent<PotionBagSlotWindow>();
      // A full bag makes AddItem fail, so the result stays in targetItem for another try.
      if (bag != null)
      {
        if (bag.AddItem(targetItem))
        {
          abtainPrompt.SetPara("获得了" + targetItem.itemName, targetItem.png, 1, BottomMgr.BM.buList["Potion"].transform);
          abtainPrompt.Open();
          targetItem = null;
          JoystickMgr.Instance.ChangeInteractable(false, false);
          armature.animation.Play("0", -1);
          this.Open();//没拿出来就不打开
        }
      }
    }
    else//开始炼药
    {
      StartRefing();
    }

  }

  public void StartRefing()//使用后期可使用
  {
    Switch(false);
    isRefing = true;
    JoystickMgr.Instance.ChangeInteractable(false, false);//屏蔽互动按钮，如果炼药过程中再有互动导致Bug
    // ComposeDetect reads the slots before AllDiscard is called on them below.
    targetItem = ComposeDetect();

    //播放炼药动画
    armature.animation.Play("2", -1);
    AllDiscard();

    // The target is set before Open, so Switch places the bar 1.77 units above the armature
    // immediately.
    processBar.SetFollow(armature.transform, new Vector3(0, 1.77f, 0));
    processBar.Open();

    refineCor = StartCoroutine(RefineTimerIE());

    //播放炼药音效
    potAudio.Play();
  }

  public void OverRefing()
  {
    //播放结果对应动画
    armature.animation.Play(targetItem.animationName, 1);
    if (isInArea)
      JoystickMgr.Instance.ChangeInteractable(true, false);
    isRefing = false;

    processBar.Close();


    potAudio.Stop();

  }
  IEnumerator RefineTimerIE()
  {
    float t = 0;

    //开始炼药计时
    while (t < refineTime)
    {
      // The pot sound plays only while time runs and room 2 is current; pausing or leaving stops
      // it.
      if (!TimeManager.Instance.IsPaused && RoomMgr.Instance.curRoom.id == 2 && !potAudio.isPlaying)
      {
        potAudio.Play();
      }
      else if (TimeManager.Instance.IsPaused || RoomMgr.Instance.curRoom.id != 2)
      {
        if (potAudio.isPlaying)
        {
          potAudio.Stop();
        }
      }

      if (!TimeManager.Instance.IsPaused && !armature.animation.isPlaying)
      {
        armature.animation.Play();
      }
      else if (TimeManager.Instance.IsPaused && armature.animation.isPlaying)
      {
        armature.animation.Stop(null);
      }

      if (!TimeManager.Instance.IsPaused)
      {
        // Only unpaused frames advance t. With refineTime 30, the bar reads 0.5 after 15 unpaused
        // seconds, however long the pauses last.
        t += Time.deltaTime;//只有这里加才能实现时停效果，至于收回动作交给enable关了解决
      }

      //进度条更新

      processBar.UpdateAmount(t / refineTime);

      yield return 0;

    }

    //结束炼药计时
    OverRefing();
  }


}
