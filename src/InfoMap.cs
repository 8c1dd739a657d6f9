/*
 * Scene lookup table of all item, key, potion and magic assets, reached through a static Instance
 * that the first InfoMap to wake sets. On wake it registers with SignalPoster the signal names of
 * every potion and magic, plus those of the fallback potion and fallback magic. Lookups are linear
 * scans that return the first match or null. RefineWindow reads the potion list directly to match
 * recipes.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoMap : MonoBehaviour
{
  private static InfoMap instance;

  public static InfoMap Instance
  { get { return instance; } }

  public List<ItemInfo> materials;
  public List<KeyInfo> keys;//这次只用一钥匙
  public List<PotionInfo> potions;
  public List<MagicInfo> magics;

  public PotionInfo fakePotion;
  public MagicInfo fakeMagic;

  void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }

    //药剂放进这个起来，在炼药机里判断用来给药剂使用时填入SP内
    for (int i = 0; i < potions.Count; i++)
    {
      SignalPoster.SP.AddSignal(potions[i].signalName);
    }

    //魔法装入道具表，等魔法师报错
    for (int i = 0; i < magics.Count; i++)
    {
      SignalPoster.SP.AddSignal(magics[i].signalName);
    }
    SignalPoster.SP.AddSignal(fakeMagic.signalName);

    SignalPoster.SP.AddSignal(fakePotion.signalName);//把fake加入排序
  }

  public ItemInfo GetMaterial(int id)
  {
    for (int i = 0; i < materials.Count; i++)
    {
      if (materials[i].id == id)
      {
        return materials[i];
      }
    }
    // Keys are searched only after materials, so a material sharing an id with a key wins.
    for (int i = 0; i < keys.Count; i++)
    {
      if (keys[i].id == id)
      {
        return keys[i];
      }
    }
    return null;
  }

  public ItemInfo GetMaterial(string itemName)
  {
    for (int i = 0; i < materials.Count; i++)
    {
      if (materials[i].itemName == itemName)
      {
        return materials[i];
      }
    }
    for (int i = 0; i < keys.Count; i++)
    {
      if (keys[i].itemName == itemName)
      {
        return keys[i];
      }
    }
    return null;
  }

  public PotionInfo GetPotion(int id)
  {
    for (int i = 0; i < potions.Count; i++)
    {
      if (potions[i].id == id)
      {
        return potions[i];
      }
    }
    // The fallback potion, which ComposeDetect returns for unknown recipes, is also found by id;
    // the name lookup below does not check it.
    if (fakePotion.id == id)
    {
      return fakePotion;
    }
    return null;
  }

  public PotionInfo GetPotion(string potionName)
  {
    for (int i = 0; i < potions.Count; i++)
    {
      if (potions[i].itemName == potionName)
      {
        return potions[i];
      }
    }
    return null;
  }

  public MagicInfo GetMagic(string magicName)
  {
    for (int i = 0; i < magics.Count; i++)
    {
      if (magics[i].magicName == magicName)
      {
        return magics[i];
      }
    }
    return null;
  }
}
