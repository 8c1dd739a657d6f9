/*
 * Stores save progress as string lists of clues, diary entries, potions, unlocked items and talk
 * records, plus two integer lists, a restart count and a flag, serialized with MessagePack under
 * integer keys. CreateData builds a fresh save with empty lists and one diary entry and one potion
 * entry already present. Each Add, Unlock or Record method appends a key only if it is absent, so
 * every string list acts as an ordered set and the bool result tells the caller whether the key
 * was new.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DordeNex.Data
{
    [MessagePack.MessagePackObject]
    public class SaveData
    {
        /// <summary>
        /// Key numbers fix each property's position in the serialized array, so changing or reusing
        /// one stops existing saves from reading back correctly.
        /// </summary>
        [MessagePack.Key(0)]
        public List<string> ClueData { get; set; }

        [MessagePack.Key(1)]
        public List<string> DiaryData { get; set; }

        [MessagePack.Key(2)]
        public List<string> PotionData { get; set; }

        [MessagePack.Key(3)]
        public List<string> UnlockedItem { get; set; }

        [MessagePack.Key(4)]
        public List<string> TalkRecord { get; set; }

        [MessagePack.Key(5)]
        public int RestartCount { get; set; }

        [MessagePack.Key(6)]
        public List<int> ItemPotionData { get; set; }

        [MessagePack.Key(7)]
        public List<int> ItemMaterialData { get; set; }

        [MessagePack.Key(8)]
        public bool IsDupLaunch { get; set; }

        public static SaveData CreateData()
        {
            var data = new SaveData()
            {
                ClueData = new List<string>(),
                DiaryData = new List<string>(),
                PotionData = new List<string>(),
                UnlockedItem = new List<string>(),
                TalkRecord = new List<string>(),
                ItemPotionData = new List<int>(),
                ItemMaterialData = new List<int>(),
                IsDupLaunch = false,
                RestartCount = 0
            };
            data.AddDiary("6");
            data.AddPotion("1");
            return data;
        }

        /// <summary>
        /// 添加线索
        /// </summary>
        public bool AddClue(string key)
        {
            // Contains is a linear scan; a duplicate key returns false and leaves the list
            // unchanged.
            if (!ClueData.Contains(key))
            {
                ClueData.Add(key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加日志
        /// </summary>
        public bool AddDiary(string key)
        {
            if (!DiaryData.Contains(key))
            {
                DiaryData.Add(key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加药方
        /// </summary>
        public bool AddPotion(string key)
        {
            if (!PotionData.Contains(key))
            {
                PotionData.Add(key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 解锁物品
        /// </summary>
        public bool UnlockItem(string key)
        {
            if (!UnlockedItem.Contains(key))
            {
                UnlockedItem.Add(key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 对话记录
        /// </summary>
        public bool RecordTalk(string key)
        {
            // Only this method creates its list when it is missing, so a save read back without a
            // talk record still accepts entries.
            if (TalkRecord == null)
                TalkRecord = new List<string>();

            if (!TalkRecord.Contains(key))
            {
                TalkRecord.Add(key);
                return true;
            }
            return false;
        }
    }
}
