using UnityEngine;
using Xunit;

public class LeftenMeTests
{
    static MeshRenderer Label(float width)
    {
        var label = new GameObject("label");
        label.SetActive(false);
        label.transform.localPosition = new Vector3(5, 2, 0);
        var text = new GameObject("text").AddComponent<MeshRenderer>();
        text.transform.SetParent(label.transform, false);
        text.localBounds = new Bounds(Vector3.zero, new Vector3(width, 3, 0));
        label.AddComponent<LeftenMe>();
        label.SetActive(true);
        Engine.Step(2);
        return text;
    }

    [Fact]
    public void LeftenMeKeepsTheLeftEdgeOfItsContentWhereItStartedWhenTheWidthChanges()
    {
        Engine.Reset();
        var text = Label(10);
        var label = text.transform.parent.gameObject;
        Assert.Equal(5f, text.bounds.min.x, 3);

        text.localBounds = new Bounds(Vector3.zero, new Vector3(24, 3, 0));
        Engine.Step();
        Assert.Equal(5f, text.bounds.min.x, 3);
        Assert.Equal(17f, label.transform.localPosition.x, 3);

        // A change of a unit or so is let be.
        text.localBounds = new Bounds(Vector3.zero, new Vector3(25, 3, 0));
        Engine.Step();
        Assert.Equal(4.5f, text.bounds.min.x, 3);
    }
}
