// Every test starts from a reset engine world with its own PlayerPrefs file; the engine is one world per process.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected World()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        EngineHost.Reset();
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        File.Delete(prefsFile);
    }
}
