/*
 * Round-trips level items through LevelSaveData's base64 form: four items, three of them with a
 * size, terrain or follow-mover creator, are encoded, decoded into a fresh LevelSaveData, and each
 * decoded creator is applied to a new object. getAssetsID lists prefab 5 once and leaves out -1.
 */
using System.Collections.Generic;
using Assets.Script.LevelSaving;
using UnityEngine;
using Xunit;

public class LevelSaveDataTests : World
{
    /// <summary>
    /// Builds an ItemData at x, y; a null creator leaves the item with no saved components.
    /// </summary>
    static ItemData Item(int idPrefab, float x, float y, ICreateComponent creator)
    {
        ItemData item = new ItemData(idPrefab) { x = x, y = y };
        if (creator != null)
        {
            item.addCreatorComponent(creator);
        }
        return item;
    }

    /// <summary>
    /// A terrain object with a Ferr2D_Path holding the given vertices and a path terrain; with no
    /// vertices it is the empty target that the decoded creator fills.
    /// </summary>
    static GameObject Terrain(params Vector2[] verts)
    {
        GameObject go = new GameObject("terrain");
        go.AddComponent<Ferr2D_Path>().pathVerts = new List<Vector2>(verts);
        go.AddComponent<Ferr2DT_PathTerrain>();
        return go;
    }

    [Fact]
    public void ItemsComeBackFromBase64WithTheirCreatorsAndPrefabIdsOnce()
    {
        GameObject follower = new GameObject("follower");
        follower.AddComponent<MoverFollow>().speed = 3;
        LevelSaveData saved = ScriptableObject.CreateInstance<LevelSaveData>();
        saved.items = new List<ItemData>
        {
            Item(5, 1, 2, new CreateComponentSize(2, 3)),
            Item(9, -4, 0, new CreateComponentTerrain(Terrain(new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 2)))),
            Item(5, 6, 1, null),
            Item(-1, 0, 7, new CreateComponentMoverFollow(follower)),
        };
        saved.itemsToBase64();

        LevelSaveData loaded = ScriptableObject.CreateInstance<LevelSaveData>();
        loaded.itemsBase64 = saved.itemsBase64;
        Assert.Equal(new List<int> { 5, 9 }, loaded.getAssetsID());
        Assert.Equal(new[] { (1f, 2f), (-4f, 0f), (6f, 1f), (0f, 7f) }, loaded.items.ConvertAll(i => (i.x, i.y)));

        // As LevelLoader does: each creator on the object made for its item.
        GameObject sized = new GameObject("sized"), terrain = Terrain(), follows = new GameObject("follows");
        follows.AddComponent<MoverFollow>();
        loaded.items[0].componentsSaved.ForEach(c => c.addOrModifyComponent(sized));
        loaded.items[1].componentsSaved.ForEach(c => c.addOrModifyComponent(terrain));
        loaded.items[3].componentsSaved.ForEach(c => c.addOrModifyComponent(follows));

        // The size creator sets the scale to (2, 3) and leaves z at 1.
        Assert.Equal(new Vector3(2, 3, 1), sized.transform.localScale);
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 2) }, terrain.GetComponent<Ferr2DT_PathTerrain>().BuiltVerts);
        // The box collider spans the vertices: 4 wide from x 0 to 4 and 2 high from y 0 to 2.
        Assert.Equal(new Vector3(4, 2, 1), terrain.GetComponent<BoxCollider>().size);
        // The speed of 3 comes from the follower saved in the data, not from the fresh MoverFollow
        // on follows.
        Assert.Equal(3f, follows.GetComponent<MoverFollow>().speed);
    }
}
