/*
 * Builds a level from a LevelSaveData in two stages. loadLevel asks AssetsManager to load the
 * level's assets asynchronously. When AssetsManager reports a finished job, loadingPrefabDone
 * creates or reuses the Level object and starts createItemLevel. That coroutine instantiates the
 * saved items, yielding at intervals and raising progress events. It then fires OnLoadingDone and
 * can destroy its own GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using UnityEngine;

// load a level from a LevelData

public class LevelLoader : MonoBehaviour, ICreatePrefab
{
	#region params
	/// <summary>
	/// Set to this loader at loadLevel if still null; setCreatePrefab can supply another creator
	/// before that.
	/// </summary>
	internal ICreatePrefab prefabCreator {
		get; set;
	}
	public LevelSaveData levelData;
	public Camera cameraLevel;
	public AssetsPath assets;
	public bool autoDestroyWhenDone;
	public bool DEBUG = true;
	#endregion
	
	#region event
	public event Action<int, int> OnLoadingProgessAssets;
	/// <summary>
	/// Raised with (items handled, total items) only at the frame breaks in createItemLevel, not
	/// after each item.
	/// </summary>
	public event Action<int, int> OnLoadingCreatingItems;
	public event OnLoadingDoneEvent OnLoadingDone;
	#endregion

	#region creator
	UnityEngine.Object ICreatePrefab.createPrefab (string path)
	{
		throw new NotSupportedException ();
	}
	#endregion

	#region listener
	/// <summary>
	/// Unsubscribes both handlers before building, so a later load does not call back into this
	/// loader. The jobId is not compared, so any finished job starts the build.
	/// </summary>
	private void loadingPrefabDone(int jobId)
	{
		AssetsManager.Instance.OnLoadingFinishJobId -= loadingPrefabDone;
		AssetsManager.Instance.OnLoadingProgess -= loadingAssetsProgress;
		Debug.LogError("Loading level ... starting");
		createLevel(levelData);
		Debug.Log("Loading level ... done destroyed?"+autoDestroyWhenDone);
	}
	#endregion

	#region public func
	/// <summary>
	/// The try block lets item creation go on even if copying the info fails, for example when the
	/// Level component is missing.
	/// </summary>
	private void createLevel(LevelSaveData levelSaveData)
	{
		GameObject go = createLevelGameObject();
		try{
			go.GetComponent<Level>().levelEventInfo = levelData.levelEventInfo;
			go.GetComponent<Level>().infoLevel = levelData.infoLevel;
		}catch(Exception e){}
		
		StartCoroutine(createItemLevel(levelData, go, cameraLevel));
	}

	public IEnumerator loadAssets()
	{
		if(DEBUG)
			Debug.Log("AssetsManager["+AssetsManager.Instance+"]");
		// Removing a handler before adding it keeps it subscribed only once on repeated loads.
		// Completion comes through these events, not from this coroutine.
		AssetsManager.Instance.OnLoadingFinishJobId -= loadingPrefabDone;
		AssetsManager.Instance.OnLoadingFinishJobId += loadingPrefabDone;
		AssetsManager.Instance.OnLoadingProgess -= loadingAssetsProgress;
		AssetsManager.Instance.OnLoadingProgess += loadingAssetsProgress;
		
		if(DEBUG)
			Debug.Log("AssetsManager["+AssetsManager.Instance+"]GO");
		AssetsManager.Instance.loadAssetsAsync(levelData.getAssetsID(), -1);
		yield return new WaitForEndOfFrame();
	}

	private void loadingAssetsProgress(int indiceAssetsDownloaded, int numberOfAssets)
	{
		if(OnLoadingProgessAssets != null)
			OnLoadingProgessAssets(indiceAssetsDownloaded, numberOfAssets);
	}

	/// <summary>
	/// A null argument keeps the levelData already assigned. Without a camera, Camera.main is used.
	/// </summary>
	public void loadLevel(LevelSaveData levelDataInfo = null)
	{
		if(cameraLevel == null)
		{
			Debug.LogWarning("[LevelLoader]using default Camera:"+ Camera.main);
			cameraLevel = Camera.main;
		}
		//init prefab creator
		if(prefabCreator == null)
			prefabCreator = this;

		if(levelDataInfo != null)
		{
			levelData = levelDataInfo;
		}
		//load asset
		StartCoroutine(loadAssets());
	}
	#endregion

	#region private func
	/// <summary>
	/// Reuses the existing Level singleton after clean() and a rename, so a reload keeps one level
	/// root. TEST is set to false either way.
	/// </summary>
	protected GameObject createLevelGameObject()
	{
		//find level
		if(Level.getInstance() == null)
		{
			GameObject go = new GameObject();
			go.name = "Level_LOADED";
			go.AddComponent<Level>();
			Level level = go.GetComponent<Level>();
			level.TEST = false;
			return go;
		}
		else
		{
			Level l = Level.getInstance();
			l.TEST = false;
			l.clean();
			l.name = "LEVEL_RELOADED";
			return l.gameObject;
		}
	}

	private IEnumerator createItemLevel(LevelSaveData levelData, GameObject parent, Camera camera)
	{
		levelData.itemsFromBase64();
		if(DEBUG)
			Debug.Log("number of item to create:"+levelData.items.Count);
		int indiceItem = 0;
		float timeStart = Time.realtimeSinceStartup;
		foreach(ItemData levelItemData in levelData.items)
		{
			indiceItem++;
			if(DEBUG)
				Debug.Log("---------["+levelItemData.idPrefab+"]");
			GameObject go = null;
			// An idPrefab of -1 gives an empty GameObject named after the item id, for example
			// gameobject_12 for id 12.
			if(levelItemData.idPrefab == -1)
			{
				go = new GameObject();
				go.name = "gameobject_" + levelItemData.id;
			}
			else
			{
				if(DEBUG)
					Debug.Log ("---------------------------------------->");
				GameObject prefab = getPrefab(levelItemData.idPrefab);
				if(prefab == null)
				{
					Debug.LogError("Can't find prefab:"+levelItemData.idPrefab);
					// A skipped item still counts in indiceItem, so reported progress can still
					// reach the total.
					continue;
				}
				if(DEBUG)
					Debug.Log("creat:"+levelData.items.Count);
				if(DEBUG)
					Debug.Log("create prefab id:"+levelItemData.idPrefab);
				if(DEBUG)
					Debug.Log("create prefab:"+prefab);
				go = (GameObject)createPrefabWithCreator(prefab);
			}
				
			// Saved components are applied before the transform is set, so any position they set
			// is replaced by the saved one.
			if(levelItemData.componentsSaved != null && levelItemData.componentsSaved.Count >0)
			{
				foreach(ICreateComponent creator in levelItemData.componentsSaved)
				{
					creator.addOrModifyComponent(go);
				}
			}
			go.transform.position = levelItemData.getPosition();
			// Rotate is relative, so az degrees about Z add to the prefab's own rotation.
			go.transform.Rotate(new Vector3(0,0,1),levelItemData.az);
			if(parent != null )
				go.transform.parent = parent.transform;
			// Example: at 0.05 s per item, the loop yields after the fifth item (0.25 s > 0.2 s),
			// reports progress and restarts the timer.
			float timeDiff = Time.realtimeSinceStartup - timeStart;
			if(timeDiff > 0.2f)
			{
				timeStart = Time.realtimeSinceStartup;

				if(OnLoadingCreatingItems != null)
					OnLoadingCreatingItems(indiceItem, levelData.items.Count);
				yield return new WaitForEndOfFrame();
			}
		}

		 // load characters
        try
        {
            // If loading the current character's textures fails, the error is logged and the level
            // still finishes.
            AssetsManager.Instance.loadTextureForPlayerAndSpeed(GameData.Instance.idCurrentCharacter);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
		if(OnLoadingDone != null)
			OnLoadingDone(this, parent.GetComponent<Level>());

		if(OnLoadingDone != null)
		{
			foreach(OnLoadingDoneEvent nextDel in OnLoadingDone.GetInvocationList())
	        {
	            Debug.LogError("EVENT LISTENER:"+nextDel);
	            Debug.LogError("EVENT LISTENER-TARGET:"+nextDel.Target);
	        }
		}
		// The loader is destroyed only after OnLoadingDone, so listeners receive a live loader.
		if(autoDestroyWhenDone)
			DestroyImmediate(this.gameObject);
	}

	public GameObject getPrefab( int idPrefab)
	{
		if(DEBUG)
			Debug.Log("go");
		return AssetsManager.Instance.getAssetsPrefab(idPrefab);
	}
	
	
	public UnityEngine.Object createPrefabWithCreator(UnityEngine.Object prefab)
	{
		if(prefabCreator == null)
			return createPrefab(prefab);
		return prefabCreator.createPrefab( prefab);
	}

	public UnityEngine.Object createPrefab(UnityEngine.Object prefab)
	{
		return Instantiate(prefab);
	}

	public void setCreatePrefab (ICreatePrefab createPrefab)
	{
		this.prefabCreator = createPrefab;
	}
	#endregion
	
	public delegate void OnLoadingDoneEvent(LevelLoader levelLoader, Level level);
}
