using System;
using System.IO;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene whose player folders lie in a fresh temporary folder.
public abstract class TestScene : IDisposable
{
    static readonly string path = Environment.GetEnvironmentVariable("PATH");
    protected readonly string root = Directory.CreateTempSubdirectory("launcher-test").FullName;

    protected TestScene() => Host.Reset(root);

    public void Dispose()
    {
        Host.Reset();
        Environment.SetEnvironmentVariable("PATH", path);
        Directory.Delete(root, true);
    }

    protected static GameObject Make(string name, GameObject parent = null, bool ui = false)
    {
        var go = new GameObject(name);
        if (ui) go.AddComponent<RectTransform>();
        if (parent != null) Host.Parent(go, parent);
        return go;
    }

    // An executable script in the temporary folder that writes its arguments into the file marker.
    protected string Script(string name, string marker)
    {
        string file = Path.Combine(root, name);
        File.WriteAllText(file, $"#!/bin/sh\necho \"$@\" > '{Path.Combine(root, marker)}'\n");
        File.SetUnixFileMode(file, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        return file;
    }

    // A cmd.exe of the test's own, first on PATH, that writes its arguments into marker.
    protected void UseCmd(string marker)
    {
        Script("cmd.exe", marker);
        Environment.SetEnvironmentVariable("PATH", root + ":" + path);
    }

    // Waits for a started program to write its marker, and returns what it wrote (null if nothing).
    protected string Started(string marker, int waitMs = 5000)
    {
        string file = Path.Combine(root, marker);
        for (int waited = 0; waited < waitMs && !File.Exists(file); waited += 50) Thread.Sleep(50);
        Thread.Sleep(50);
        return File.Exists(file) ? File.ReadAllText(file) : null;
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, was {actual}");
}
