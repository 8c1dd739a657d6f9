/*
 * Mediator that turns item pickups into UI feedback. RefreshUISignal delivers an item type and id,
 * and UpdateNoteBook either unlocks the matching notebook page or puts the material into the
 * potion bag. It then shows an obtain prompt or a float message. Window references are looked up
 * lazily in Update from WindowsManager and BottomMgr, so UpdateNoteBook relies on at least one
 * Update having run first. It also switches the background music at game minutes 0 and 2.
 */
using DordeNex.Manager;
using DordeNex.MVCS;
using strange.extensions.mediation.impl;
using UnityEngine;

public class UIMediator : EventMediator
{
    /// <summary>
    /// Filled by the strange injection binder before OnRegister runs.
    /// </summary>
    [Inject]
    public UIView View { get; set; }
    [Inject]
    public RefreshUISignal RefreshUI { get; set; }
    NoteBookWindow noteBook;
    AbtainPrompt abtainPrompt;
    FloatPrompt floatPrompt;
    PotionBagSlotWindow bag;
    Transform notePos;
    Transform bagPos;
    public override void OnRegister()
    {
        RefreshUI.AddListener(UpdateNoteBook);
        TimeManager.Instance.UpdateMinSignal.AddListener((int Mins) => {
            if (Mins == 0) AudioManager.Instance.PlayBGM("启动界面", 1f, true);
            if (Mins == 2) AudioManager.Instance.PlayBGM("BGM", 0.5f, false);
        });
    }
    /// <summary>
    /// Ids arrive as strings and go through int.Parse, which throws FormatException for text that
    /// is not an integer.
    /// </summary>
    public void UpdateNoteBook(ItemType type, string id)
    {
        switch (type)
        {
            case ItemType.Clue:
                var clue = noteBook.pages[TabType.Clue].GetComponent<P_Clue>();
                // Unlock returning false means the page was already owned, so only a float message
                // is shown.
                if (clue.Unlock(int.Parse(id)))
                {
                    abtainPrompt.SetPara("获得线索", View.noteSprite,1f, notePos);
                    abtainPrompt.Open(false);
                }
                else
                {
                    floatPrompt.Open("该线索已获得");
                }
                break;
            case ItemType.Diary:
                var diary = noteBook.pages[TabType.Note].GetComponent <P_Note>();
                if(diary.Unlock(int.Parse(id))){
                    abtainPrompt.SetPara("获得日记残页", View.noteSprite, 1f, notePos);
                    abtainPrompt.Open(false); 
                }
                else
                {
                    floatPrompt.Open("该页日记已获得");
                }
                break;
            case ItemType.Item:
                int mid = int.Parse(id);
                ItemInfo info = InfoMap.Instance.GetMaterial(mid);
                // Material ids below 100 also unlock the handbook page; higher ids, such as 105,
                // only go into the bag.
                if (mid < 100)
                {
                    noteBook.pages[TabType.HandBook].GetComponent<P_HandBook>().Unlock(int.Parse(id));
                }

                // A false result means the bag had no free slot.
                if (bag.AddItem(info))
                {
                    WindowsManager.WM.windowList["ItemAbtainPrompt"].GetComponent<AbtainPrompt>().SetPara("获得" + info.itemName, info.png, 2f, BottomMgr.BM.buList["Bag"].transform);
                    WindowsManager.WM.windowList["ItemAbtainPrompt"].GetComponent<AbtainPrompt>().Open(false);
                }
                else
                {
                    floatPrompt.Open("背包满了");
                }
                break;
            case ItemType.Potion:
                var recipe = noteBook.pages[TabType.Recipe].GetComponent<P_Recipe>();
                if (recipe.Unlock(int.Parse(id))){
                    abtainPrompt.SetPara("获得配方", View.noteSprite,1f, notePos);
                    abtainPrompt.Open(false); 
                }
                else
                {
                    floatPrompt.Open("该配方已获得");
                }
                break;
        }
    }
    private void Update()
    {
        // Each lookup needs the name to be registered already in WindowsManager.windowList,
        // because the Dictionary indexer throws KeyNotFoundException for a missing key. Once a
        // reference is found, it is not looked up again.
        if(noteBook == null) noteBook = WindowsManager.WM.windowList["NoteBook"].GetComponent<NoteBookWindow>();
        if(abtainPrompt == null) abtainPrompt = WindowsManager.WM.windowList["AbtainPrompt"].GetComponent<AbtainPrompt>();
        if (bag == null) bag = WindowsManager.WM.windowList["Bag"].GetComponent<PotionBagSlotWindow>();
        if(floatPrompt == null) floatPrompt = WindowsManager.WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>();
        if (notePos == null) notePos = BottomMgr.BM.buList["NoteBook"].transform;
        if (bagPos == null) bagPos = BottomMgr.BM.buList["Bag"].transform;
    }
}
