/*
 * Keeps the player's save data in memory and stores it as MessagePack bytes in save.bin under
 * Application.persistentDataPath. Load or ResetSaveData must run first, because most other members
 * dereference UserData. The slot, count and talk mutators change memory only, so callers must call
 * Save to write the file. GetConvertData turns the stored string ids into per-category flag
 * arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DordeNex.Data;
using MessagePack;
using UnityEngine;

namespace DordeNex.Manager
{
    public class DataManager: BaseManager<DataManager>
    {
        /// <summary>
        /// Replaced as a whole by Load and ResetSaveData; it stays null until one of them runs.
        /// </summary>
        public SaveData UserData
        {
            get;
            private set;
        }
        /// <summary>
        /// 資料讀取錯誤過，這字段必須要放在userData
        /// </summary>
        public bool IsDupLaunch
        {
            // Reads and writes go through UserData, so this throws before data is loaded, and a
            // change reaches disk only on the next Save.
            get => UserData.IsDupLaunch;
            set => UserData.IsDupLaunch = value;
        }

        public bool HasUserData()
        {
            var savePath = Application.persistentDataPath + "/save.bin";
            return File.Exists(savePath);
        }

        public void Load()
        {
            var savePath = Application.persistentDataPath + "/save.bin";
            SaveData saveData = null;
            var isLoadOk = false;
            // Both catch blocks rethrow, so fresh data is created only when the file is absent. An
            // unreadable or undecodable file propagates the exception and leaves UserData
            // unchanged.
            if (File.Exists(savePath))
            {
                byte[] saveBuffer;
                try
                {
                    saveBuffer = File.ReadAllBytes(savePath);
                }
                catch (IOException e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
                if (saveBuffer != null)
                {
                    try
                    {
                    
                        saveData = MessagePackSerializer.Deserialize<SaveData>(saveBuffer);
                        isLoadOk = true;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        throw;
                    }
                }
            }

            if (isLoadOk)
            {
                UserData = saveData;
            }
            else
            {
                // The fresh data is written immediately, so HasUserData returns true from then on.
                UserData = SaveData.CreateData();
                Save();
            }
        }

        public void Save()
        {
            var bytes = MessagePackSerializer.Serialize(UserData);
            var savePath = Application.persistentDataPath + "/save.bin";
            // FileMode.Create truncates an existing file, and disposing the writer also closes the
            // file stream.
            var file = File.Open(savePath, FileMode.Create);
            using (var bw = new BinaryWriter(file))
            {
                try
                {
                    bw.Write(bytes);
                    bw.Flush();
                    bw.Close();
                }
                catch (Exception)
                {
                    throw;
                }
            }

        }

        /// <summary>
        /// Maps a category to its stored id list; any value outside the four cases yields null.
        /// </summary>
        private List<string> GetData(SaveType type)
        {
            switch (type)
            {
                case SaveType.Clue:
                    return UserData.ClueData;
                case SaveType.Diary:
                    return UserData.DiaryData;
                case SaveType.Potion:
                    return UserData.PotionData;
                case SaveType.UnlockedItem:
                    return UserData.UnlockedItem;
            }

            return null;
        }

        public void ResetSaveData()
        {
            UserData = SaveData.CreateData();
            Save();
        }

        public void AddRestartCount(int count = 1)
        {
            UserData.RestartCount += count;
        }

        public void RecordDiaryTalk(string talkId)
        {
            UserData.RecordTalk(talkId);
        }
        /// <summary>
        /// Writes id into a slot list and pads any gap with -1. For example, stored [5] with slot 3
        /// grows to [5, -1, -1, -1] and then becomes [5, -1, -1, id]. A slot at or past
        /// MaxRecordCount returns -1 and changes nothing, so storing -1 itself looks the same as a
        /// rejection.
        /// </summary>
        public int SaveItemMaterial(int id , int slot , int MaxRecordCount = 6)
        {
            if (slot >= MaxRecordCount)
            {
                return -1;
            }
            
            // The list is created on first use because save data may hold null here.
            UserData.ItemMaterialData ??= new List<int>();

            while (UserData.ItemMaterialData.Count <= slot)
            {
                UserData.ItemMaterialData.Add(-1);
            }
            UserData.ItemMaterialData[slot] = id;
            return id;
        }
        public int GetItemMaterial(int slot)
        {
            if (UserData.ItemMaterialData == null)
            {
                return -1;
            }
            if (slot < UserData.ItemMaterialData.Count)
            {
                return UserData.ItemMaterialData[slot];
            }

            return -1;
        }
        /// <summary>
        /// Passing data.Length as the cap lets every index through, and the list never shrinks.
        /// With six stored slots and a four-element array, slots 4 and 5 keep their old values.
        /// </summary>
        public void SaveItemMaterialWithArray(int[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                SaveItemMaterial(data[i],i,data.Length);
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when no material has ever been stored; otherwise it
        /// returns a new array as long as the list, with unfilled slots as -1.
        /// </summary>
        public int[] GetItemMaterialArray()
        {
            if (UserData.ItemMaterialData == null)
            {
                return null;
            }

            int[] result = new int[UserData.ItemMaterialData.Count];
            for (int i = 0; i < UserData.ItemMaterialData.Count; i++)
            {
                result[i] = GetItemMaterial(i);
            }

            return result;
        }
        /// <summary>
        /// Follows the same slot and padding rules as SaveItemMaterial, with a default cap of three
        /// slots.
        /// </summary>
        public int SaveItemPotion(int id , int slot , int MaxRecordCount = 3)
        {
            if (slot >= MaxRecordCount)
            {
                return -1;
            }
            
            UserData.ItemPotionData ??= new List<int>();

            while (UserData.ItemPotionData.Count <= slot)
            {
                UserData.ItemPotionData.Add(-1);
            }
            UserData.ItemPotionData[slot] = id;
            return id;
        }
        public int GetItemPotion(int slot)
        {
            if (UserData.ItemPotionData == null)
            {
                return -1;
            }
            if (slot < UserData.ItemPotionData.Count)
            {
                return UserData.ItemPotionData[slot];
            }

            return -1;
        }
        /// <summary>
        /// Like the material version, this overwrites indices up to data.Length and leaves any
        /// longer tail intact.
        /// </summary>
        public void SaveItemPotionWithArray(int[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                SaveItemPotion(data[i],i,data.Length);
            }
        }

        public int[] GetItemPotionArray()
        {
            if (UserData.ItemPotionData == null)
            {
                return null;
            }

            int[] result = new int[UserData.ItemPotionData.Count];
            for (int i = 0; i < UserData.ItemPotionData.Count; i++)
            {
                result[i] = GetItemPotion(i);
            }

            return result;
        }
        public int GetRestartCount()
        {
            return UserData.RestartCount;
        }

        public List<string> GetDiaryTalkRecord()
        {
            // Builds a new list, so callers cannot alter the stored talk record; a null record
            // makes the loop throw.
            var result = new List<string>();
            foreach (var now in UserData.TalkRecord)
            {
                result.Add(now);
            }

            return result;
        }

        /// <summary>
        /// For each SaveType, pairs the stored id list with one of ConvertData's flag arrays and
        /// sets the flag at id minus one. For example, Clue ids "1" and "4" set clue[0] and
        /// clue[3]. Types whose array is null are skipped.
        /// </summary>
        public ConvertData GetConvertData()
        {
            var convertData = new ConvertData();
            var enums = Enum.GetValues(typeof(SaveType));
            foreach (SaveType myEnum in enums)
            {
                var dataList = GetData(myEnum);
                bool[] convertList = null;
                switch (myEnum)
                {
                    case SaveType.Clue:
                        convertList = convertData.clue;
                        break;
                    case SaveType.Diary:
                        convertList = convertData.note;
                        break;
                    case SaveType.Potion:
                        convertList = convertData.potion;
                        break;
                    case SaveType.UnlockedItem:
                        convertList = convertData.handbook;
                        break;
                }

                if (convertList != null)
                {
                    foreach (var now in dataList)
                    {
                        Debug.Log(Enum.GetName(typeof(SaveType) , myEnum) + "-" +now);
                        // Ids are treated as one-based numbers. A non-numeric id makes int.Parse
                        // throw, and an id past the array length is logged as an error and
                        // skipped.
                        var index = int.Parse(now) - 1;
                        if (index >= convertList.Length)
                        {
                            Debug.LogError(Enum.GetName(typeof(SaveType) , myEnum) + "-" +now);
                        }
                        else
                        {
                            convertList[index] = true;
                        }
                    }
                }
            }
            return convertData;
        }
    }

    /// <summary>
    /// GetConvertData walks every value of this enum, so a new value needs cases both in GetData
    /// and in that method's switch.
    /// </summary>
    public enum SaveType
    {
        Clue,
        Diary,
        Potion,
        UnlockedItem,
    }
}
