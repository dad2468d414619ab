/*
 * Makes the level's objects for LevelLoader: a prefab from its path, or a copy of a loaded prefab.
 * LevelLoader is its own creator unless another is set.
 */
public interface ICreatePrefab
{
    UnityEngine.Object createPrefab(string path);

    UnityEngine.Object createPrefab(UnityEngine.Object prefab);
}
