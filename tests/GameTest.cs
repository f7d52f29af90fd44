using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its run state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host anew, with the game's statics reset and a PlayerPrefs file of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected Host host;
    protected GameManager gm => host.scene.gameManager;
    protected SaveGameManager save => host.scene.save;

    protected void Launch(params string[] saved)
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        File.WriteAllLines(PlayerPrefs.path, saved);
        GameManager.points = 0;
        GameManager.energy = 0;
        GameManager.comboValue = 1;
        GameManager.numberOfVagalumesAlived = 0;
        UnityEngine.Random.InitState(7);
        host = new Host();
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Do(command);
        }
    }

    /// <summary>Sets the chance bands so that every roll falls in the band of this prefab, and waits until one spawns.</summary>
    protected GameObject Spawn(GameObject prefab)
    {
        GameManager.chanceToVagalumeRaro = prefab == gm.enemyVagalumeRaro ? 100 : -1;
        GameManager.chanceToAbelha = prefab == gm.enemyAbelha ? 101 : 0;
        GameManager.chanceToBorboletaMoney = prefab == gm.enemyBorboletaMoney ? 102 : 0;
        int count = host.Creatures().Count;
        for (int frame = 0; host.Creatures().Count == count; frame++)
        {
            Assert.True(frame < 300, "nothing spawned");
            host.Frame();
        }
        return host.Creatures().Last();
    }

    protected string Tap(GameObject creature)
    {
        return host.Do("tap " + host.Creatures().IndexOf(creature));
    }

    protected static GameObject[] Named(string name)
    {
        return Engine.Live.Where(o => o.name == name).ToArray();
    }

    protected static float Distance(Vector3 a, Vector3 b)
    {
        return (a - b).magnitude;
    }
}
