/*
 * Stores objects of type T in PlayerPrefs as Base64 text of their BinaryFormatter bytes under a
 * caller-chosen key. Both getData overloads decode and deserialize an existing key; on a missing
 * key one returns, and optionally stores, a default, while the other returns null.
 */
using UnityEngine;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class StoredInformationTyped<T> where T : class
{
    public StoredInformationTyped()
    {

    }

    public T getData(string key, T defaultValue, bool setValueIfNull = true)
    {
        //transforming the string to an byte[] 
        if (PlayerPrefs.HasKey(key))
        {
            string s = PlayerPrefs.GetString(key);
            var bf = new BinaryFormatter();
            var ms = new MemoryStream(System.Convert.FromBase64String(s));
            // The as cast yields null when the stored object is not a T.
            return (bf.Deserialize(ms) as T);
        }
        else
        {
            if (setValueIfNull)
            {
                setData(key, defaultValue);
            }
            return defaultValue;
        }
    }


    public void setData(string key, T value)
    {
        MemoryStream MS = new MemoryStream();
        BinaryFormatter bFormatter = new BinaryFormatter();

        bFormatter.Serialize(MS, value);
        // GetBuffer exposes the stream's whole internal buffer, possibly longer than the written
        // bytes; deserialization reads only the serialized object.
        string s = System.Convert.ToBase64String(MS.GetBuffer());

       
        // PlayerPrefs.Save is not called here, so writing to disk follows Unity's usual timing.
        PlayerPrefs.SetString(key, s);
    }

    public T getData(string key)
    {
        //transforming the string to an byte[] 
        if (PlayerPrefs.HasKey(key))
        {
            string s = PlayerPrefs.GetString(key);
            var bf = new BinaryFormatter();
            var ms = new MemoryStream(System.Convert.FromBase64String(s));
            return (bf.Deserialize(ms) as T);
        }
        return null;
    }
}
