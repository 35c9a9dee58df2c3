using StandIn;
using UnityEngine;
using Xunit;

public class LayoutTests : TestScene
{
    [Fact]
    public void CircularLayoutPlacesChildrenEvenlyOnACircleAtStart()
    {
        GameObject circle = Make("circle");
        for (int i = 0; i < 4; i++) Make("child" + i, circle);
        circle.AddComponent<CircularLayout>().radius = 100f;

        Host.Frames(1);

        AssertNear(new Vector3(100, 0, 0), circle.transform.GetChild(0).localPosition);
        AssertNear(new Vector3(0, 100, 0), circle.transform.GetChild(1).localPosition);
        AssertNear(new Vector3(-100, 0, 0), circle.transform.GetChild(2).localPosition);
        AssertNear(new Vector3(0, -100, 0), circle.transform.GetChild(3).localPosition);
    }
}
