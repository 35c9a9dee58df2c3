/*
 * Exercises the launcher's smaller components one at a time. Each test builds GameObjects with
 * TestScene's Make, attaches the component, and wires it through public fields or, by field name,
 * through Host.Set. Keys, the horizontal axis and frame times go in through Host, and Host.Frames
 * runs the frames. The tests then check transforms, texts, the screen size or lines in Host.Log.
 * The ItemButton helper gives every button its own icon Image and name TextMeshProUGUI, which
 * Setup and the detector test write to.
 */
using System.Collections.Generic;
using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// The other components, each as a scene would join it.
public class ComponentTests : TestScene
{
    ItemButton ItemButton(string name, GameObject parent = null)
    {
        var button = Make(name, parent).AddComponent<ItemButton>();
        (button.iconImage, button.nameText) = (Make("icon").AddComponent<Image>(), Make("name").AddComponent<TextMeshProUGUI>());
        return button;
    }

    [Fact]
    public void ItemButtonSetupCopiesTheDataAndOnClickPopsAndStartsTheFile()
    {
        ItemButton button = ItemButton("button");
        var data = new ItemData { itemName = "Game", icon = new Sprite(), exePath = Script("game", "started"), videoClip = new VideoClip() };
        // Changing data.itemName after Setup still leaves both the label and button.itemName at
        // "Game", so Setup copies the string rather than keeping the ItemData; the icon and the
        // clip are checked as the very same objects.
        button.Setup(data);
        data.itemName = "changed";
        Assert.Equal(("Game", "Game", data.exePath), (button.nameText.text, button.itemName, button.exePath));
        Assert.Same(data.icon, button.iconImage.sprite);
        Assert.Same(data.videoClip, button.videoClip);

        // Three frames after the click the button is expected to have grown past 1.05 and the
        // script to have started; twenty more frames bring the scale back to one, so the pop ends
        // by itself.
        button.OnClick();
        Host.Frames(3);
        Assert.True(button.transform.localScale.x > 1.05f);
        Assert.NotNull(Started("started"));
        Host.Frames(20);
        AssertNear(Vector3.one, button.transform.localScale);
    }

    [Fact]
    public void ItemButtonWarnsWhenTheFileIsMissing()
    {
        ItemButton button = ItemButton("button");
        // No file exists at root/missing.exe, so OnClick is expected to log a warning that carries
        // the full path and to start nothing.
        button.exePath = Path.Combine(root, "missing.exe");
        button.OnClick();
        Assert.Contains("[Warning] ファイルが見つかりません: " + button.exePath, Host.Log);
    }

    [Fact]
    public void ItemDetectorShowsTheChildClosestInAngleWithinTheThreshold()
    {
        GameObject center = Make("center"), ring = Make("ring");
        var items = new List<ItemButton>();
        // Each button sits 100 units from the origin, its angle measured from +Y toward +X: 10°
        // gives about (17.4, 98.5, 0) and 40° about (64.3, 76.6, 0).
        foreach (float degrees in new[] { 40f, 20f, 10f })
        {
            ItemButton item = ItemButton("at" + degrees, ring);
            (item.itemName, item.videoClip) = ("at" + degrees, new VideoClip());
            item.transform.position = new Vector3(Mathf.Sin(degrees * Mathf.Deg2Rad), Mathf.Cos(degrees * Mathf.Deg2Rad), 0) * 100f;
            items.Add(item);
        }
        var detector = ring.AddComponent<ItemDetector>();
        (detector.centerPoint, detector.infoText, detector.infoPanel) = (center.transform, Make("info").AddComponent<TextMeshProUGUI>(), Make("panel"));
        detector.videoPlayer = Make("player").AddComponent<VideoPlayer>();
        // The panel starts inactive, so the first frame has to switch it on.
        detector.infoPanel.SetActive(false);
        // With the center's up still at +Y, the 10° item is the nearest, so its name and clip are
        // shown and the player runs.
        Host.Frames(1);
        Assert.True(Host.Active(detector.infoPanel));
        Assert.Equal("at10", detector.infoText.text);
        Assert.Same(items[2].videoClip, detector.videoPlayer.clip);
        Assert.True(detector.videoPlayer.isPlaying);

        // Turning the center by -40° about Z swings its up direction 40° toward +X, onto the 40°
        // item.
        center.transform.Rotate(Vector3.forward, -40f);
        Host.Frames(1);
        Assert.Equal("at40", detector.infoText.text);

        // Another +70° leaves up 30° on the other side of +Y. The nearest item, at10, is then 40°
        // away, which the test expects to be past the threshold, so the text still reads at40.
        center.transform.Rotate(Vector3.forward, 70f);
        Host.Frames(1);
        Assert.Equal("at40", detector.infoText.text);
    }

    [Fact]
    public void CircularLayoutPlacesItsChildrenEvenlyOnACircleAtStart()
    {
        // Four children are placed 360 / 4 = 90° apart, counterclockwise from +X at radius 100, so
        // child 1 lands at 90°, on (0, 100, 0); radius is set before the first frame, so it is the
        // value used at Start.
        GameObject circle = Make("circle");
        for (int i = 0; i < 4; i++) Make("child" + i, circle);
        circle.AddComponent<CircularLayout>().radius = 100f;
        Host.Frames(1);

        AssertNear(new Vector3(100, 0, 0), circle.transform.GetChild(0).localPosition);
        AssertNear(new Vector3(0, 100, 0), circle.transform.GetChild(1).localPosition);
        AssertNear(new Vector3(-100, 0, 0), circle.transform.GetChild(2).localPosition);
        AssertNear(new Vector3(0, -100, 0), circle.transform.GetChild(3).localPosition);
    }

    [Fact]
    public void CircularRotatorTurnsAboutZOnlyWhileTheAxisIsPastATenth()
    {
        Transform rotator = Make("rotator").AddComponent<CircularRotator>().transform;
        // An axis of exactly 0.1 is not past a tenth, so thirty frames leave up at +Y.
        Host.Axis(0.1f);
        Host.Frames(30);
        AssertNear(new Vector3(0, 1, 0), rotator.up);

        // At full axis, 54 frames turn up from +Y to +X, a quarter turn.
        Host.Axis(1f);
        Host.Frames(54);
        AssertNear(new Vector3(1, 0, 0), rotator.up);
    }

    [Fact]
    public void DistributeObjectsEvenlyPlacesTheListSpacingApartAlongTheDirection()
    {
        var distribute = Make("row").AddComponent<DistributeObjectsEvenly>();
        // The null slot is skipped but keeps its index. The direction (3,0,0) acts only as the
        // unit +X, so index 2 lands at (1,1,0) + 2 × 2 × (1,0,0) = (5,1,0), not at x = 13.
        distribute.objectsToArrange = new[] { Make("a").transform, null, Make("c").transform };
        (distribute.startPosition, distribute.direction, distribute.spacing) = (new Vector3(1, 1, 0), new Vector3(3, 0, 0), 2f);
        Host.Frames(1);
        AssertNear(new Vector3(1, 1, 0), distribute.objectsToArrange[0].position);
        AssertNear(new Vector3(5, 1, 0), distribute.objectsToArrange[2].position);
    }

    [Fact]
    public void DropdownSampleWritesBothSelectionsOrTheErrorWhenNothingIsSelected()
    {
        var sample = Make("sample").AddComponent<DropdownSample>();
        var text = Make("text").AddComponent<TextMeshProUGUI>();
        TMP_Dropdown plain = Make("plain").AddComponent<TMP_Dropdown>(), withPlaceholder = Make("placeholder").AddComponent<TMP_Dropdown>();
        // The text and both dropdowns are assigned by field name through Host.Set.
        Host.Set(sample, "text", text);
        Host.Set(sample, "dropdownWithoutPlaceholder", plain);
        Host.Set(sample, "dropdownWithPlaceholder", withPlaceholder);
        (plain.value, withPlaceholder.value) = (1, 0);
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n1 - 0", text.text);

        // A value of -1 on the placeholder dropdown counts as no selection, so the error line
        // replaces the values.
        withPlaceholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }

    [Fact]
    public void FadeCrossFadesTheFrontImageInALoopAndMissingPartsLogAnError()
    {
        var fade = Make("fade").AddComponent<Fade>();
        RawImage back = Make("back").AddComponent<RawImage>(), front = Make("front").AddComponent<RawImage>();
        var textures = new List<Texture> { new Texture(), new Texture() };
        Host.Set(fade, "Back", back.gameObject);
        Host.Set(fade, "Front", front.gameObject);
        Host.Set(fade, "textures", textures);
        // This second Fade has nothing assigned and is the one that logs the error; the first Fade
        // is fully wired.
        Make("broken").AddComponent<Fade>();
        float[] alphas = new float[8];
        // Each pass runs four frames of 0.25, one second, then samples the front image's alpha: it
        // is expected at 1 for two samples, 0 for three, then 1 again for three.
        for (int second = 0; second < alphas.Length; second++)
        {
            Host.Frames(4, 0.25f);
            alphas[second] = front.color.a;
        }
        Assert.Contains(back.texture, textures);
        Assert.Contains(front.texture, textures);
        Assert.Equal(new[] { 1f, 1f, 0f, 0f, 0f, 1f, 1f, 1f }, alphas);
        Assert.Contains("[Error] Back or Front GameObject not assigned!", Host.Log);
    }

    [Fact]
    public void ForceResolutionSets1920x1080AtStart()
    {
        // A different size is set first, so the 1920×1080 read afterwards can only come from
        // ForceResolution's Start.
        Screen.SetResolution(800, 600, true);
        Make("resolution").AddComponent<ForceResolution>();
        Host.Frames(1);
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
    }

    [Fact]
    public void ScreenKeepKeeps16To9AtStartAndWhenTheSizeChanges()
    {
        // 1200×1200 is too tall for 16:9, so the width is kept and the height becomes 1200 × 9 /
        // 16 = 675.
        Screen.SetResolution(1200, 1200, false);
        Make("keep").AddComponent<Screen_keep>();
        Host.Frames(1);
        Assert.Equal((1200, 675), (Screen.width, Screen.height));

        // 2000×900 is too wide, so the height is kept and the width becomes 900 × 16 / 9 = 1600;
        // this change comes in a later frame, so the component keeps checking after Start.
        Screen.SetResolution(2000, 900, false);
        Host.Frames(1);
        Assert.Equal((1600, 900), (Screen.width, Screen.height));
    }

    [Fact]
    public void GetApAppMovesTheSelectorAndOnTheTruePositionScalesItsRectAndLogs()
    {
        var selector = Make("selector").AddComponent<Get_Ap_App>();
        selector.true_position_object = Make("true");
        selector.true_position_object.transform.position = new Vector3(10, 0, 0);
        RectTransform rect = Make("rect", ui: true).GetComponent<RectTransform>();
        rect.localScale = Vector3.zero;
        Host.Set(selector, "rectTran", rect);
        // With no key pressed, thirty frames leave the rect at zero scale.
        Host.Frames(30);
        Assert.Equal(Vector3.zero, rect.localScale);

        // RightArrow moves the selector onto the true position within ten frames; seventy more
        // bring the rect close to full scale and log "AAA".
        Host.Press(KeyCode.RightArrow);
        Host.Frames(10);
        AssertNear(new Vector3(10, 0, 0), selector.transform.position);
        Host.Frames(70);
        Assert.True(rect.localScale.x > 0.95f);
        Assert.Contains("AAA", Host.Log);

        // LeftArrow moves the selector back to the origin.
        Host.Press(KeyCode.LeftArrow);
        Host.Frames(10);
        AssertNear(Vector3.zero, selector.transform.position);
    }

    [Fact]
    public void HanniMakesTargetsInRangeReactAndHyouziPlaysItsEntranceOnce()
    {
        var area = Make("area").AddComponent<hanni>();
        // The area sits at the origin, so the targets at (2,2) and (3,2) are about 2.83 and 3.61
        // away, and only the first is expected in range.
        foreach (var (name, x) in new[] { ("inside", 2f), ("outside", 3f) })
        {
            var target = Make(name).AddComponent<hyouzi>();
            target.transform.position = new Vector3(x, 2f, 0);
            (target.someUI, target.canvasGroup) = (Make(name + "UI", ui: true).GetComponent<RectTransform>(), Make(name + "Group").AddComponent<CanvasGroup>());
            // The group objects start inactive, so being switched on shows that a target reacted.
            target.canvasGroup.gameObject.SetActive(false);
            area.targets.Add(target.transform);
        }
        Host.Frames(1);
        hyouzi inside = area.targets[0].GetComponent<hyouzi>();
        Assert.True(Host.Active(inside.canvasGroup.gameObject));
        // One frame in, the entrance has only just begun: the group is nearly transparent and the
        // UI is scaled up.
        Assert.True(inside.canvasGroup.alpha < 0.2f && inside.someUI.localScale.x > 1.2f);
        Assert.False(Host.Active(area.targets[1].GetComponent<hyouzi>().canvasGroup.gameObject));

        Host.Frames(40);
        Assert.Equal(1f, inside.canvasGroup.alpha);
        AssertNear(Vector3.one, inside.someUI.localScale);
        // Assert.Single shows the entrance message is logged once, although the target stays in
        // range for 41 frames.
        Assert.Single(Host.Log, line => line == "inside がエリアに入りました！演出開始よ〜🌈");
    }

    [Fact]
    public void SizeScalesFromMaxScaleAtTheCenterToMinScaleAtMaxDistance()
    {
        var size = Make("size").AddComponent<Size>();
        size.center = Make("center").transform;
        size.transform.position = new Vector3(5, 0, 0);
        Host.Frames(1);
        // At distance 5 the expected scale is 0.55, halfway between 1 and 0.1; at distance 20 it
        // stays at the floor of 0.1.
        AssertNear(Vector3.one * 0.55f, size.transform.localScale);

        size.transform.position = new Vector3(0, 20, 0);
        Host.Frames(1);
        AssertNear(Vector3.one * 0.1f, size.transform.localScale);
    }

    [Fact]
    public void TimeCountCountsDownInSecondsThenShowsTheTimeUpText()
    {
        var count = Make("count").AddComponent<Time_count>();
        (count.timeText, count.countdown) = (Make("text").AddComponent<Text>(), 2f);
        // One frame of 0.5 takes the countdown from 2 to 1.5, shown with 秒; three more frames
        // reach zero, and the time-up text replaces the number.
        Host.Frames(1, 0.5f);
        Assert.Equal("1.5秒", count.timeText.text);
        Host.Frames(3, 0.5f);
        Assert.Equal("時間になりました！", count.timeText.text);
    }
}
