using UnityEngine;
using Xunit;

public class RendererExtensionsTests
{
    [Fact]
    public void CornersInsideTheScreenCountAsFullyOrPartlyVisible()
    {
        Engine.Reset();
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        var rect = new GameObject("Rect").AddComponent<RectTransform>();
        rect.size = new Vector2(2, 2);

        Assert.True(rect.IsFullyVisibleFrom(camera));
        rect.position = new Vector3(0, 5, 0);
        Assert.False(rect.IsFullyVisibleFrom(camera));
        Assert.True(rect.IsVisibleFrom(camera));
        rect.position = new Vector3(20, 0, 0);
        Assert.False(rect.IsVisibleFrom(camera));
    }
}
