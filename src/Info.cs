/*
 * Item, key, magic and potion definitions stored as ScriptableObject assets. Using an item or a
 * magic dispatches its signalName through SignalPoster. Magics and potions also report their id to
 * Talker. A potion is matched to a recipe by three material ids.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new Item", menuName = "Games/ItemInfo")]//Games好像只随便类名随便就行，但是开头字母最好相同
public class ItemInfo : ScriptableObject
{
  public int id;
  public string itemName;
  public string description;
  public Sprite png;
  public string signalName;

  public bool usable = true;

  /// <summary>
  /// 默认派发信号
  /// </summary>
  public virtual void Use()
  {
    if (!usable)
    {
      return;
    }
    SignalPoster.SP.Dispatch(signalName);
    Debug.Log("use the " + name);
  }

  /// <summary>
  /// 用于Sort排序
  /// </summary>
  /// <param name="a"></param>
  /// <param name="b"></param>
  /// <returns></returns>
  public static int CompareItemInfo(ItemInfo a, ItemInfo b)
  {
    // Orders by ascending id: ids 5 and 2 return 1, so the item with id 2 sorts first.
    if (a.id < b.id)
    {
      return -1;
    }
    else if (a.id == b.id)
    {
      return 0;
    }
    else { return 1; }
  }
}

[CreateAssetMenu(fileName = "new Key", menuName = "Games/Key")]
public class KeyInfo : ItemInfo
{
  public string KeyName;

}

[CreateAssetMenu(fileName = "new magic", menuName = "Games/Magic")]//Games好像只随便类名随便就行，但是开头字母最好相同
public class MagicInfo : ScriptableObject
{
  public int magicId;
  public string magicName;
  public int[] passward;
  public string signalName;
  public float duration;//魔法效果持续时间
  public bool usable = true;
  public void Use()
  {
    if (usable)
    {
      SignalPoster.SP.Dispatch(signalName);
      Talker.Instance.SetTrigger(TalkTrigger.UseMagic, magicId);
    }
  }
}

[CreateAssetMenu(fileName = "new Potion", menuName = "Games/Potion")]
public class PotionInfo : ItemInfo
{

  public string animationName;
  public string funcDes;
  public float duration;
  public int material1;
  public int material2;
  public int material3;

  public bool Judge(int a, int b, int c)
  {
    // Ids are compared position by position, so material1 to material3 only match in the ascending
    // order RefineWindow sorts materials into.
    if (material1 == a && material2 == b && material3 == c)
    {
      return true;
    }
    return false;
  }

  public override void Use() {
    base.Use();
    // The Talker trigger is set even when usable is false and the base call returned without
    // dispatching.
    Talker.Instance.SetTrigger(TalkTrigger.UsePotion, id);
  }
}
