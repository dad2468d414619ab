/*
 * Keeps the level prefabs by id, kept across scenes. loadAssetsAsync loads each through its
 * AssetsPath (id to path) and Resources.Load, one a frame, raising OnLoadingProgess(done, count),
 * then OnLoadingFinishJobId(jobId). loadTextureForPlayerAndSpeed dresses the player as the chosen
 * character and gives it the character's unhook force.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using Assets.Script.Shop;
using UnityEngine;

public class AssetsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. A later copy, for example one in a reloaded scene, destroys its own
    /// object, so the first manager stays.
    /// </summary>
    public static AssetsManager Instance;

    public AssetsPath assetsPath;

    public event Action<int, int> OnLoadingProgess;
    public event Action<int> OnLoadingFinishJobId;

    /// <summary>
    /// Cache from prefab id to loaded prefab. An entry can hold null when Resources.Load found
    /// nothing.
    /// </summary>
    protected Dictionary<int, GameObject> prefabs = new Dictionary<int, GameObject>();

    public void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void loadAssetsAsync(List<int> ids, int jobId)
    {
        StartCoroutine(loadAssets(ids, jobId));
    }

    /// <summary>
    /// Loads one id per frame, and progress counts from 1. With 3 ids the events are (1,3), (2,3)
    /// and (3,3), then the finish event. With an empty list no progress is raised, and the finish
    /// event fires before StartCoroutine returns.
    /// </summary>
    private IEnumerator loadAssets(List<int> ids, int jobId)
    {
        for (int i = 0; i < ids.Count; i++)
        {
            getAssetsPrefab(ids[i]);
            if (OnLoadingProgess != null)
            {
                OnLoadingProgess(i + 1, ids.Count);
            }
            yield return null;
        }
        if (OnLoadingFinishJobId != null)
        {
            OnLoadingFinishJobId(jobId);
        }
    }

    public GameObject getAssetsPrefab(int id)
    {
        GameObject prefab;
        // The null test also catches a cached prefab that Unity has destroyed or that failed to
        // load, so it is loaded again instead of returned.
        if (!prefabs.TryGetValue(id, out prefab) || prefab == null)
        {
            prefab = Resources.Load(assetsPath.getPathPrefab(id)) as GameObject;
            prefabs[id] = prefab;
        }
        return prefab;
    }

    public void loadTextureForPlayerAndSpeed(int idCharacter)
    {
        // idCharacter must match a CharacterInformation id: Find gives null otherwise, and the
        // next line uses the result.
        CharacterInformation chara = GameData.Instance.characterTexturePath.characterInformation.Find(
            (CharacterInformation item) => item.id == idCharacter);
        Player player = Player.instance;
        Material material = chara.getTexturePreview();
        if (material != null)
        {
            SmoothMoves.BoneAnimation bone = player.GetComponent<SmoothMoves.BoneAnimation>();
            // Only the first material of the bone animation is swapped for the character's.
            bone.SwapMaterial(bone.mMaterials[0], material);
        }
        player.forceUnhook = chara.forceUnhook;
    }
}
