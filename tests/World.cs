using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's objects and the game's singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and its own fresh persistent data folder.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected World()
    {
        Engine.Reset();
        Directory.CreateDirectory(dataPath);
        Engine.SetPersistentDataPath(dataPath);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dataPath, true);
    }

    /// <summary>A new scene object carrying one component of that type.</summary>
    protected static T Make<T>(string _name = "object") where T : Component
    {
        return new GameObject(_name).AddComponent<T>();
    }
}
