// Stand-in for tk2dSprite, tk2dSpriteCollectionData and tk2dSpriteDefinition (2D Toolkit plug-in):
// a sprite shows one named definition of its collection, by id or name, tinted by color.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
    public string name;
    public Vector3 boundsSize = new Vector3(1f, 1f, 0f);  // local size of the sprite, centred on its origin
}

/// <summary>A sprite collection asset: the definitions sprites pick from.</summary>
public class tk2dSpriteCollectionData : ScriptableObject
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    /// <summary>Host helper: a collection holding one 1x1 definition per name, ids in order.</summary>
    public static tk2dSpriteCollectionData Create(params string[] names)
    {
        var data = new tk2dSpriteCollectionData();
        data.spriteDefinitions = Array.ConvertAll(names, n => new tk2dSpriteDefinition { name = n });
        return data;
    }

    public int GetSpriteIdByName(string name, int defaultValue = 0)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
        {
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
            {
                return i;
            }
        }
        return defaultValue;
    }
}

public class tk2dSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public int spriteId;
    public Color color = Color.white;

    /// <summary>The definition shown, or null without a collection.</summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (Collection == null || spriteId < 0 || spriteId >= Collection.spriteDefinitions.Length)
            {
                return null;
            }
            return Collection.spriteDefinitions[spriteId];
        }
    }

    /// <summary>Shows the definition of that id, clamped to the collection as tk2d does.</summary>
    public void SetSprite(int newSpriteId)
    {
        int count = Collection == null ? 0 : Collection.spriteDefinitions.Length;
        spriteId = count == 0 ? newSpriteId : Math.Max(0, Math.Min(newSpriteId, count - 1));
    }

    /// <summary>Shows the definition of that name; an unknown name is logged and changes nothing.</summary>
    public bool SetSprite(string spriteName)
    {
        int id = Collection == null ? -1 : Collection.GetSpriteIdByName(spriteName, -1);
        if (id < 0)
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
            return false;
        }
        spriteId = id;
        return true;
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        Collection = newCollection;
        return SetSprite(spriteName);
    }

    /// <summary>Local bounds of the current sprite (the transform's scale is not applied, as in tk2d).</summary>
    public Bounds GetBounds()
    {
        tk2dSpriteDefinition def = CurrentSprite;
        return new Bounds(Vector3.zero, def == null ? Vector3.zero : def.boundsSize);
    }
}
