/*
 * Command that records an obtained item in save data, writes the file when the item is new, and
 * tells the UI to refresh. Its ItemType and string arrive by injection and match
 * GetItemCommandSignal's payload. DataManager.UserData must already be set by Load or
 * ResetSaveData.
 */
using System;
using DordeNex.Data;
using DordeNex.Manager;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace DordeNex.MVCS
{
    public class GetItemCommand : Command
    {
        [Inject]
        public RefreshUISignal refreshUI { get; set; }
        
        [Inject] 
        public ItemType itemType { get; set; }
        [Inject] 
        public string ItemId { get; set; }
        public override void Execute()
        {
            Debug.Log( "Get item " +Enum.GetName(typeof(ItemType), itemType) + " - " + ItemId);
            // A null or empty id stops here, so nothing is saved and no refresh is dispatched.
            if (string.IsNullOrEmpty(ItemId))
            {
                return;
            }
            var instance = DataManager.Instance;
            var isNew = false;
            switch (itemType)
            {
                case ItemType.Clue:
                    isNew = instance.UserData.AddClue(ItemId);
                    break;
                case ItemType.Potion:
                    isNew = instance.UserData.AddPotion(ItemId);
                    break;
                case ItemType.Diary:
                    isNew = instance.UserData.AddDiary(ItemId);
                    break;
                case ItemType.Item:
                    isNew = instance.UserData.UnlockItem(ItemId);
                    break;
            }
            // The Add and Unlock calls report whether the id was new; duplicates and unlisted
            // types skip the disk write, but the refresh below is sent either way.
            if (isNew)
            {
                DataManager.Instance.Save();
            }
            refreshUI.Dispatch(itemType,ItemId);
        }
    }
}
