/*
 * The box stays shut until any bag slot holds an item named keyName. The bag and prompt windows
 * are looked up lazily in Update, and Init locks it again.
 */
using UnityEngine;

/// <summary>
/// 这是一个被上锁的物体的交互函数
/// 如果玩家的背包里有某个物品，其就可以打开
/// </summary>
public class LockedItemBase : ItemInteract
{
    private PotionBagSlotWindow bag;
	FloatPrompt floatPrompt;

	public string keyName;
	public bool isLock = true;

	private void Update()
	{
		if(bag == null)
		{
			bag = WindowsManager.WM.windowList["Bag"].GetComponent<PotionBagSlotWindow>();
		}

		if (floatPrompt == null)
		{
			floatPrompt = WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>();
		}

	}

	protected override void interactItem()
	{

		if (isLock)
		{
			//检查背包
			for (int i = 0; i < bag.itemList.Count; i++)
			{
				if (bag.itemList[i].itemInfo != null)
				{
					if (bag.itemList[i].itemInfo.itemName == keyName)
					{
						isLock = false;
						floatPrompt.Open("盒子已解锁");
						base.interactItem();
						return;
					}
				}
			}

			//钥匙不存在
			floatPrompt.Open("盒子锁住了...");
			return;

		}

		base.interactItem();
	}

	public override void Init()
	{
		base.Init();
		isLock = true;
	}
}
