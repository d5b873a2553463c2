using UnityEngine;
using Xunit;

public class LeftenMeTests
{
    [Fact]
    public void LeftenMeKeepsTheLeftEdgeOfItsContentWhereItStartedWhenTheWidthChanges()
    {
        Engine.Reset();
        var label = new GameObject("label");
        label.SetActive(false);
        label.transform.localPosition = new Vector3(5, 2, 0);
        var text = new GameObject("text").AddComponent<MeshRenderer>();
        text.transform.SetParent(label.transform, false);
        text.localBounds = new Bounds(Vector3.zero, new Vector3(10, 3, 0));
        label.AddComponent<LeftenMe>();
        label.SetActive(true);

        Engine.Step(2);
        Assert.Equal(5f, text.bounds.min.x, 3);

        text.localBounds = new Bounds(Vector3.zero, new Vector3(24, 3, 0));
        Engine.Step();
        Assert.Equal(5f, text.bounds.min.x, 3);
        Assert.Equal(17f, label.transform.localPosition.x, 3);
    }
}
