/*
 * A stored level (an asset): its info, its reaper event and its items. The items are stored as the
 * base64 of their BinaryFormatter serialization (itemsToBase64) and read back by itemsFromBase64;
 * a level without that text keeps the items it holds. getAssetsID gives the prefab ids the items
 * use, each once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Assets.Script.LevelSaving
{
    public class LevelSaveData : ScriptableObject
    {
        public Level.LevelEventInfo levelEventInfo;
        public Level.InfoLevel infoLevel;
        public List<ItemData> items = new List<ItemData>();
        public string itemsBase64 = string.Empty;

        public List<int> getAssetsID()
        {
            itemsFromBase64();
            List<int> ids = new List<int>();
            foreach (ItemData item in items)
            {
                if (item.idPrefab != -1 && !ids.Contains(item.idPrefab))
                {
                    ids.Add(item.idPrefab);
                }
            }
            return ids;
        }

        public void itemsFromBase64()
        {
            if (string.IsNullOrEmpty(itemsBase64))
            {
                return;
            }
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(itemsBase64));
            items = bf.Deserialize(ms) as List<ItemData>;
        }

        public void itemsToBase64()
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, items);
            itemsBase64 = Convert.ToBase64String(ms.ToArray());
        }
    }
}
