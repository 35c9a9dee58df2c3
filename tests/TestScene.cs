using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene whose player folders lie in a fresh temporary folder.
public abstract class TestScene : IDisposable
{
    protected readonly string root = Directory.CreateTempSubdirectory("launcher-test").FullName;

    protected TestScene() => Host.Reset(root);

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(root, true);
    }

    protected static GameObject Make(string name, GameObject parent = null, bool ui = false)
    {
        var go = new GameObject(name);
        if (ui) go.AddComponent<RectTransform>();
        if (parent != null) Host.Parent(go, parent);
        return go;
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, was {actual}");
}
