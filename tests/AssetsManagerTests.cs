/*
 * Registers three prefabs under resource paths and gives them ids through an AssetsPath. It then
 * asks an AssetsManager to load ids 2, 0 and 1 as job 7, and checks that the load is spread over
 * frames. Progress comes once per prefab as (done, count), and the job id is raised only after the
 * last prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AssetsManagerTests : World
{
    [Fact]
    public void LoadsAPrefabAFrameReportingProgressThenTheJob()
    {
        AssetsPath paths = ScriptableObject.CreateInstance<AssetsPath>();
        var prefabs = new List<GameObject>();
        foreach (string name in new[] { "a", "b", "c" })
        {
            GameObject prefab = EngineHost.Prefab(new GameObject(name));
            Resources.Register("items/" + name, prefab);
            // The loop order gives a, b and c the ids 0, 1 and 2, which the load list and the
            // getAssetsPrefab checks rely on.
            paths.getIdPrefab("items/" + name);
            prefabs.Add(prefab);
        }
        AssetsManager manager = null;
        EngineHost.Build(() =>
        {
            manager = new GameObject("AssetsManager").AddComponent<AssetsManager>();
            manager.assetsPath = paths;
        });
        var progress = new List<(int, int)>();
        int finished = -1;
        manager.OnLoadingProgess += (done, count) => progress.Add((done, count));
        manager.OnLoadingFinishJobId += job => finished = job;

        manager.loadAssetsAsync(new List<int> { 2, 0, 1 }, 7);
        EngineHost.Step();
        // A single frame must not complete the load: fewer than three reports and no job id yet.
        Assert.True(progress.Count < 3);
        Assert.Equal(-1, finished);

        EngineHost.Run(0.1f);
        Assert.Equal(new[] { (1, 3), (2, 3), (3, 3) }, progress);
        Assert.Equal(7, finished);
        Assert.Same(prefabs[2], manager.getAssetsPrefab(2));
        Assert.Same(prefabs[0], manager.getAssetsPrefab(0));
    }
}
