using System;
using UnityEngine;
using Xunit;

public class PruneTests
{
    /// <summary>An object as a scene holds it: the inspector's values are set before it wakes.</summary>
    internal static GameObject Place<T>(string name, Action<T> inspector) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        inspector(go.AddComponent<T>());
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void DeleteIfAndDeleteIf2RemoveTheirObjectAtAwakeOnlyWhenTheirFlagIsTicked()
    {
        Engine.Reset();
        var mobileOnly = Place<DeleteIf>("mobileOnly", d => d.mobile = true);
        var everywhere = Place<DeleteIf>("everywhere", d => d.mobile = false);
        var notOnAndroid = Place<DeleteIf2>("notOnAndroid", d => d.android = true);
        var otherPlatforms = Place<DeleteIf2>("otherPlatforms", d => { d.ios = true; d.webgl = true; });

        Engine.Step();

        Assert.True(mobileOnly == null);
        Assert.True(notOnAndroid == null);
        Assert.Same(everywhere, GameObject.Find("everywhere"));
        Assert.Same(otherPlatforms, GameObject.Find("otherPlatforms"));
    }
}
