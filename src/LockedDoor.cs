/*
 * A door that opens only once the bag holds an item named keyName. While locked, ToRoom scans the
 * bag: on a match it unlocks and goes through, otherwise it shows a locked prompt. Init relocks
 * it.
 */
using UnityEngine;

public class LockedDoor : DoorInteract
{
    public bool isLock = true;
    public string keyName;
    private PotionBagSlotWindow bag;
    private FloatPrompt floatPrompt;

    void Update()
    {
        // The windows are looked up lazily and cached, so ToRoom relies on Update having run at
        // least once.
        if(bag == null){
            bag = WindowsManager.WM.windowList["Bag"].GetComponent<PotionBagSlotWindow>();
        }
        if(floatPrompt == null){
            floatPrompt = WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>();
        }
    }

    public override void Init()
    {
        base.Init();
        isLock = true;
    }

    public override void ToRoom()
    {
        if(isLock){
            for(int i=0; i<bag.itemList.Count; i++){
                // Empty slots have a null itemInfo and are skipped.
                if(bag.itemList[i].itemInfo != null && bag.itemList[i].itemInfo.itemName == keyName){
                    isLock = false;
                    floatPrompt.Open("门已解锁");
                    base.ToRoom();
                    return;
                }
            }

            floatPrompt.Open("门锁住了...");
            return;
        }

        base.ToRoom();
    }
}
