/*
 * Exercises the ring screens through Host: each test builds objects with Make, runs frames so the
 * components can act, presses keys or clicks, then checks positions, scales, texts or Host.Log.
 * Ring and Launcher are the shared builders. Ring also zeroes the static Ring.Input_count, which
 * keeps its value between tests and which UI_Active is checked against. Turn presses one key and
 * waits long enough for the ring's turn to settle, and OnCircle gives the positions the items are
 * expected to reach.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// The ring screens: Ring, UI_Active, ProximityScaler and GameLauncherUI.
public class RingTests : TestScene
{
    /// <summary>
    /// Set by Ring so assertions can read the placed items as its children.
    /// </summary>
    Transform ring;

    Ring Ring(Scrollbar scrollbar = null)
    {
        // The prefab needs a RectTransform because the ring places its copies as UI elements.
        GameObject prefab = Host.Prefab("item");
        prefab.AddComponent<RectTransform>();
        Ring component = Make("ring", ui: true).AddComponent<Ring>();
        (component.prefabs, component.rotationScrollbar) = (new[] { prefab }, scrollbar);
        // The count is static, so a value left by an earlier test would otherwise shift every
        // expectation here.
        global::Ring.Input_count = 0;
        // One frame lets the ring build and place its items before any assertion.
        Host.Frames(1);
        ring = component.transform;
        return component;
    }

    /// <summary>
    /// A point on the ring's radius of 300, with the angle measured counterclockwise from +x; for
    /// example, 45 gives about (212.1, 212.1, 0).
    /// </summary>
    static Vector3 OnCircle(float degrees) =>
        new Vector3(Mathf.Cos(degrees * Mathf.Deg2Rad), Mathf.Sin(degrees * Mathf.Deg2Rad), 0) * 300f;

    void Turn(KeyCode key)
    {
        Host.Press(key);
        // Sixty frames let the animated turn finish, so positions are read at rest.
        Host.Frames(60);
    }

    [Fact]
    public void RingPlacesItsItemsOnACircleScaledByTheirDistanceToTheFocus()
    {
        Ring();
        // Eight items sit 45 degrees apart. The focus is at 90 degrees, so child 2 is enlarged and
        // child 6, opposite it, is shrunk.
        Assert.Equal(8, ring.childCount);
        AssertNear(OnCircle(45), ring.GetChild(1).position);
        AssertNear(Vector3.one * 1.2f, ring.GetChild(2).localScale);
        AssertNear(Vector3.one * 0.8f, ring.GetChild(6).localScale);
    }

    [Fact]
    public void RingKeysTurnItOneItemAndMoveInputCountWhichWraps()
    {
        Ring();
        Turn(KeyCode.RightArrow);
        // Right turns the ring by -45 degrees and raises the count by one.
        AssertNear(OnCircle(-45), ring.GetChild(0).position);
        Assert.Equal(1, global::Ring.Input_count);

        Turn(KeyCode.LeftArrow);
        Turn(KeyCode.UpArrow);
        AssertNear(OnCircle(45), ring.GetChild(0).position);
        // Left and up each lower the count, so 1 - 1 - 1 = -1 wraps to 7.
        Assert.Equal(7, global::Ring.Input_count);

        // Down raises the count, so 7 + 1 wraps to 0.
        Turn(KeyCode.DownArrow);
        Assert.Equal(0, global::Ring.Input_count);
    }

    [Fact]
    public void RingScrollbarSnapsToItsStepsAndTurnsTheRingByWholeSteps()
    {
        Scrollbar bar = Make("bar").AddComponent<Scrollbar>();
        Ring(bar);
        Assert.Equal(8, bar.numberOfSteps);

        bar.value = 0.4f;
        Host.Frames(40);
        // With 8 steps the value snaps to multiples of 1/7. Since 0.4 × 7 = 2.8 rounds to 3, this
        // gives 3/7, a count of 3 and a turn of 3 × -45 = -135 degrees.
        Assert.Equal(3f / 7f, bar.value, 5);
        Assert.Equal(3, global::Ring.Input_count);
        AssertNear(OnCircle(-135), ring.GetChild(0).position);
    }

    [Fact]
    public void UIActiveShowsItsImageAndVideoWhenTheRingsInputCountIsItsNumber()
    {
        var ui = Make("ui").AddComponent<UI_Active>();
        (ui.Image_number, ui.imageObject, ui.videoObject) = (2, Make("image").AddComponent<Image>(), Make("video").AddComponent<VideoPlayer>());
        Ring();
        Turn(KeyCode.RightArrow);
        // The count is 1 here, not the image number 2, so both objects stay hidden.
        Assert.False(Host.Active(ui.imageObject.gameObject) || Host.Active(ui.videoObject.gameObject));

        Turn(KeyCode.RightArrow);
        Assert.True(Host.Active(ui.imageObject.gameObject) && Host.Active(ui.videoObject.gameObject));

        Turn(KeyCode.RightArrow);
        Assert.False(Host.Active(ui.imageObject.gameObject) || Host.Active(ui.videoObject.gameObject));
    }

    [Fact]
    public void ProximityScalerMovesTheCentreWithWrapAndScalesItUpAndTheOthersDown()
    {
        var scaler = Make("scaler").AddComponent<ProximityScaler>();
        scaler.targetObjects = new[] { Make("a"), Make("b"), Make("c") };
        (scaler.minScaleObject, scaler.maxScaleObject) = (Make("min").transform, Make("max").transform);
        scaler.minScaleObject.localScale = Vector3.one * 0.5f;
        scaler.maxScaleObject.localScale = Vector3.one * 2f;
        Host.Frames(1);

        // Left from the start lands on the last object, so the centre wraps below zero. The centre
        // takes the max object's scale and the rest take the min object's.
        Turn(KeyCode.LeftArrow);
        float[] scales = scaler.targetObjects.Select(o => o.transform.localScale.x).ToArray();
        Assert.Equal(new[] { 0.5f, 0.5f, 2f }, scales);

        // Down from the last object wraps past the end back to the first.
        Turn(KeyCode.DownArrow);
        Assert.Equal(2f, scaler.targetObjects[0].transform.localScale.x);
    }

    GameLauncherUI launcher;
    List<GameObject> icons;

    void Launcher()
    {
        GameObject prefab = Host.Prefab("icon");
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<Image>();
        prefab.AddComponent<UnityEngine.UI.Button>();
        GameObject iconRing = Make("ring", ui: true);
        launcher = Make("launcher").AddComponent<GameLauncherUI>();
        (launcher.iconRing, launcher.iconPrefab) = (iconRing.GetComponent<RectTransform>(), prefab);
        launcher.gameTitleText = Make("title").AddComponent<TextMeshProUGUI>();
        launcher.gameDescriptionText = Make("description").AddComponent<TextMeshProUGUI>();
        launcher.thumbnailImage = Make("thumbnail").AddComponent<Image>();
        launcher.playButton = Make("play").AddComponent<UnityEngine.UI.Button>();
        launcher.previewButton = Make("preview").AddComponent<UnityEngine.UI.Button>();
        launcher.games = Enumerable.Range(0, 8).Select(i => new GameLauncherUI.GameData
        { title = "G" + i, description = "D" + i, icon = new Sprite(), thumbnail = new Sprite(), videoURL = "V" + i }).ToList();
        // One frame lets the launcher create one icon per game under iconRing.
        Host.Frames(1);
        icons = Enumerable.Range(0, 8).Select(i => iconRing.transform.GetChild(i).gameObject).ToList();
    }

    [Fact]
    public void GameLauncherTurnsToTheSelectedGameWithItsIconEnlargedInFrontAndWraps()
    {
        Launcher();
        Host.Press(KeyCode.RightArrow);
        // Only five frames pass, so the second right press arrives mid-turn. The selection of G2
        // shows it still counts.
        Host.Frames(5);
        Turn(KeyCode.RightArrow);
        Assert.Equal(("G2", "D2"), (launcher.gameTitleText.text, launcher.gameDescriptionText.text));
        Assert.Same(launcher.games[2].thumbnail, launcher.thumbnailImage.sprite);
        Assert.Equal(1f, launcher.gameTitleText.color.a);
        GameObject enlarged = Assert.Single(icons, icon => icon.transform.localScale.x > 1.1f);
        Assert.Same(launcher.games[2].icon, enlarged.GetComponent<Image>().sprite);
        // The selected icon ends up in front at x = 200 on the ring.
        AssertNear(new Vector3(200, 0, 0), enlarged.transform.position);

        Turn(KeyCode.LeftArrow);
        Turn(KeyCode.LeftArrow);
        Turn(KeyCode.LeftArrow);
        // Three lefts from 2 give -1, which wraps to game 7.
        Assert.Equal("G7", launcher.gameTitleText.text);
    }

    [Fact]
    public void GameLauncherLaunchesTheClickedIconsGameAndEnterAndItsButtonsActOnTheSelection()
    {
        Launcher();
        Turn(KeyCode.RightArrow);
        Host.Click(icons[5]);
        int game = launcher.games.FindIndex(g => g.icon == icons[5].GetComponent<Image>().sprite);
        Assert.Equal("Launching game: G" + game, Host.Log.Last());
        Assert.Equal("G" + game, launcher.gameTitleText.text);

        Host.Press(KeyCode.Return);
        Host.Frames(1);
        Host.Click(launcher.playButton.gameObject);
        Host.Click(launcher.previewButton.gameObject);
        // Enter and the play button relaunch the clicked game 5, and preview logs that game's
        // video URL.
        Assert.Equal(new[] { "Launching game: G5", "Launching game: G5", "Previewing video: V5" }, Host.Log.TakeLast(3));
    }
}
