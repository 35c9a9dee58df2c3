/*
 * Runs the three menu item classes through the same scenarios. Each item is created from its
 * runtime Type and reached through dynamic, so one test body fits all three classes. Item builds
 * the item with its title and explanation Texts, video RawImage and CanvasGroup, writes an empty
 * video file where that class looks for it, and clears the static lunch_App flag. The tests then
 * move the item between the origin, which is in range, and (1,0,0) or farther, which is out of
 * range. Clicks, key presses and frames go in through Host, and the tests check the texts, the
 * VideoPlayer, PlayerPrefs, log lines, loaded scenes and the scripts that were started.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// The three menu items: Button (Button.cs), New_Button and test_button.
public class MenuItemTests : TestScene
{
    /// <summary>
    /// One array feeds both the Items and Launches data, so a class listed here runs through every
    /// shared theory.
    /// </summary>
    static readonly Type[] types = { typeof(Button), typeof(New_Button), typeof(test_button) };
    public static TheoryData<Type> Items => new TheoryData<Type>(types);

    /// <summary>
    /// Each call to Item overwrites these fields, so in a test that makes two items they point to
    /// the last one.
    /// </summary>
    GameObject itemObject;
    Text titleText, expText;
    RawImage videoImage;
    CanvasGroup group;

    // A menu item as its scene holds it: on func_etc (test_button's targetPosition), with its texts,
    // video image and canvas group, and its video file where that class looks for it. A New_Button
    // has no config entry (id 9), so it keeps these Inspector values.
    dynamic Item(Type type, string video = "clip.mp4", int configButtonId = 9)
    {
        // Find keeps a single func_etc when a test calls Item twice.
        if (GameObject.Find("func_etc") == null) Make("func_etc");
        itemObject = Make("item");
        // AddComponent<T> needs its type at compile time, so reflection makes it generic for the
        // runtime Type. The result is dynamic, so the three classes' same-named fields can be set
        // without a common base.
        dynamic item = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(itemObject, null);
        item.uiText = titleText = Make("title").AddComponent<Text>();
        item.uiText_2 = expText = Make("exp").AddComponent<Text>();
        item.rawImage = videoImage = Make("video").AddComponent<RawImage>();
        Host.Set(item, "_canvasGroup", group = itemObject.AddComponent<CanvasGroup>());
        (item.title, item.exp, item.videoFileName) = ("Title", "Exp", video);
        // Vector3.zero puts test_button's range center at the origin, where the items start.
        if (type == typeof(test_button)) item.targetPosition = Vector3.zero;
        if (type == typeof(New_Button)) Host.Set(item, "configButtonId", configButtonId);
        // New_Button reads its video from root/games; the other two read theirs from
        // StreamingAssets.
        string folder = type == typeof(New_Button) ? Path.Combine(root, "games") : Application.streamingAssetsPath;
        Directory.CreateDirectory(folder);
        // With an empty name no file is written, which the empty-name theory relies on.
        if (video != "") File.WriteAllText(Path.Combine(folder, video), "");
        // lunch_App is static, so without this reset one test's launch would carry over into the
        // next.
        type.GetField("lunch_App").SetValue(null, false);
        return item;
    }

    [Fact]
    public void NewButtonWritesTheDefaultConfigOnFirstStartAndAppliesItsEntry()
    {
        dynamic item = Item(typeof(New_Button), "sample.mp4", configButtonId: 1);
        Host.Frames(1);

        // Single checks that the default file written on first start holds exactly one app. Its id
        // 1 matches the item's configButtonId of 1, so its title and launchType 1 are applied.
        AppConfig app = JsonUtility.FromJson<LauncherConfig>(File.ReadAllText(Path.Combine(root, "LauncherConfig.json"))).apps.Single();
        Assert.Equal((1, "デフォルトアプリ", 1), (app.buttonId, titleText.text, (int)item.launchType));
        Assert.Equal(app.appPath, (string)item.appPath);
        Assert.True(itemObject.GetComponent<VideoPlayer>().isPlaying);
    }

    [Fact]
    public void NewButtonTakesTheEntryForItsIdAndWithoutOneWarnsAndKeepsItsValues()
    {
        // Only id 2 matches the first item, which takes "Two" and launchType 4. The second item
        // keeps id 9, finds no entry, warns and keeps "Title".
        var config = new LauncherConfig { apps = new[] { new AppConfig { buttonId = 1, title = "One" }, new AppConfig { buttonId = 2, title = "Two", launchType = 4 } } };
        File.WriteAllText(Path.Combine(root, "LauncherConfig.json"), JsonUtility.ToJson(config, true));
        dynamic two = Item(typeof(New_Button), configButtonId: 2);
        dynamic other = Item(typeof(New_Button));
        Host.Frames(1);

        Assert.Equal(("Two", 4), ((string)two.title, (int)two.launchType));
        Assert.Equal("Title", (string)other.title);
        Assert.Contains("[Warning] 設定が見つかりません: ButtonId=9", Host.Log);
    }

    [Theory, MemberData(nameof(Items))]
    public void InRangeShowsTheTextsAndPlaysTheVideoAndLeavingHidesAndStopsIt(Type type)
    {
        Item(type);
        // At (1,0,0) the item is out of range on the first frame, so nothing shows or plays; at
        // the origin everything shows and the RawImage takes the player's texture.
        itemObject.transform.position = new Vector3(1, 0, 0);
        Host.Frames(1);
        VideoPlayer player = itemObject.GetComponent<VideoPlayer>();
        Assert.False(Host.Active(expText.gameObject) || player.isPlaying);

        itemObject.transform.position = Vector3.zero;
        Host.Frames(1);
        Assert.True(Host.Active(titleText.gameObject) && Host.Active(expText.gameObject) && Host.Active(videoImage.gameObject));
        Assert.Equal(("Title", "Exp"), (titleText.text, expText.text));
        Assert.True(player.isPlaying);
        Assert.Same(player.texture, videoImage.texture);

        itemObject.transform.position = new Vector3(1, 0, 0);
        Host.Frames(1);
        Assert.False(Host.Active(titleText.gameObject) || Host.Active(expText.gameObject) || Host.Active(videoImage.gameObject));
        Assert.False(player.isPlaying);
    }

    [Theory]
    [InlineData(typeof(Button), "動画ファイル名が設定されていません。")]
    [InlineData(typeof(New_Button), "動画ファイルのフルパスが設定されていません。")]
    [InlineData(typeof(test_button), "動画ファイル名が設定されていません。")]
    public void AnEmptyVideoFileNameWarnsAndTheTextsStillShowAndHide(Type type, string warning)
    {
        // The test expects a warning but no error, and the texts still follow the range.
        Item(type, video: "");
        Host.Frames(1);
        Assert.Contains("[Warning] " + warning, Host.Log);
        Assert.True(Host.Active(titleText.gameObject));

        itemObject.transform.position = new Vector3(1, 0, 0);
        Host.Frames(1);
        Assert.False(Host.Active(titleText.gameObject) || Host.Active(expText.gameObject));
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Error]"));
    }

    [Theory]
    [InlineData(typeof(Button), "Ring 1")]
    [InlineData(typeof(New_Button), "Ring")]
    [InlineData(typeof(test_button), "Ring")]
    public void AClickCallsBackCountsLogsLoadsTheSceneAndStartsTheTarget(Type type, string scene)
    {
        // The tracker is made first, so its Instance exists when the click counts an "Exe" launch
        // (launchType 2).
        new GameObject("tracker").AddComponent<LaunchTracker>();
        dynamic item = Item(type);
        bool called = false;
        item.onClickCallback = (Action)(() => called = true);
        (item.ButtonID, item.launchType, item.exePath) = (1, 2, Script("game.exe", "started"));
        // The title's press count is 2 before the click and 3 after it; the log file's last line
        // ends with the same count.
        PlayerPrefs.SetInt("Title", 2);
        Host.Frames(1);
        Host.Click(itemObject);

        Assert.True(called && (bool)type.GetField("lunch_App").GetValue(null));
        Assert.Equal((1, 3), (LaunchTracker.Instance.GetLaunchCount("Exe"), PlayerPrefs.GetInt("Title", 0)));
        Assert.EndsWith(": Title pressed 3 times\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ButtonPressLog.txt")));
        // Button loads "Ring 1", while the other two load "Ring".
        Assert.Equal(new[] { scene }, Host.Scenes);
        Assert.NotNull(Started("started"));
    }

    /// <summary>
    /// Three classes × launch types 1 to 4 give twelve cases.
    /// </summary>
    public static TheoryData<Type, int> Launches
    {
        get
        {
            var data = new TheoryData<Type, int>();
            foreach (Type type in types)
                for (int launchType = 1; launchType <= 4; launchType++) data.Add(type, launchType);
            return data;
        }
    }

    [Theory, MemberData(nameof(Launches))]
    public void EnterInRangeStartsTheTargetOfEachLaunchType(Type type, int launchType)
    {
        dynamic item = Item(type);
        item.launchType = launchType;
        // All four paths first point at the "other" script; then only the one at index launchType
        // - 1 is replaced by the target, so the "started" marker proves that the launch type
        // picked that path.
        item.appPath = item.exePath = item.batPath = item.htmlPath = Script("other", "other");
        string target = Script("my game", "started");
        Host.Set(item, new[] { "appPath", "exePath", "batPath", "htmlPath" }[launchType - 1], target);
        UseCmd("started");
        Host.Frames(1);
        Host.Press(KeyCode.Return);
        Host.Frames(1);

        string started = Started("started");
        Assert.NotNull(started);
        // Launch type 3 runs the .bat through cmd, whose arguments are expected to read "/c " plus
        // the path once the quotes are stripped.
        if (launchType == 3) Assert.Equal("/c " + target, started.Trim().Replace("\"", ""));
    }

    [Theory]
    [InlineData(typeof(Button), true)]
    [InlineData(typeof(New_Button), false)]
    [InlineData(typeof(test_button), false)]
    public void ABatPathWithAQuoteIsRefusedOrHasItsQuotesDropped(Type type, bool runs)
    {
        // For a quote in batPath, Button drops the quote and runs "/c mygame.bat"; New_Button and
        // test_button refuse the path, start nothing and warn.
        dynamic item = Item(type);
        (item.launchType, item.batPath) = (3, "my\"game.bat");
        UseCmd("started");
        Host.Frames(1);
        Host.Click(itemObject);

        if (runs) Assert.Equal("/c mygame.bat", Started("started").Trim().Replace("\"", ""));
        else
        {
            Assert.Null(Started("started", 300));
            Assert.Contains(Host.Log, line => line.StartsWith("[Warning]") && line.Contains("パスに"));
        }
    }

    [Theory, MemberData(nameof(Items))]
    public void TheStartAndReadMeImagesAndEnterActOnlyInRange(Type type)
    {
        // Start and ReadMe are separate objects that the test clicks; in range they start the game
        // and open the ReadMe.
        GameObject start = Make("Start"), readme = Make("ReadMe");
        start.AddComponent<Image>();
        readme.AddComponent<Image>();
        dynamic item = Item(type);
        (item.launchType, item.exePath, item.readmePath) = (2, Script("game.exe", "started"), Script("ReadMe.txt", "read"));
        Host.Frames(1);
        Host.Click(start);
        Host.Click(readme);
        Assert.NotNull(Started("started"));
        Assert.NotNull(Started("read"));

        // At (5,0,0), clicking Start and pressing Return start nothing more, so the title's count
        // stays at the 1 from the in-range launch.
        itemObject.transform.position = new Vector3(5, 0, 0);
        Host.Frames(1);
        Host.Click(start);
        Host.Press(KeyCode.Return);
        Host.Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Title", 0));
    }

    [Theory, MemberData(nameof(Items))]
    public void SpaceOrButtonId5OpensTheReadMeAndAnEmptyPathWarns(Type type)
    {
        dynamic item = Item(type);
        item.readmePath = Script("ReadMe.txt", "read");
        Host.Frames(1);
        // Space opens the ReadMe while the item is in range.
        Host.Press(KeyCode.Space);
        Host.Frames(1);
        Assert.NotNull(Started("read"));

        (item.readmePath, item.ButtonID, item.launchType) = ("", 5, 0);
        Host.Click(itemObject);
        Assert.Contains("[Warning] ReadMeパスが設定されていません。", Host.Log);
    }

    [Theory, MemberData(nameof(Items))]
    public void PressingShrinksAndFadesTheItemAndReleasingRestoresIt(Type type)
    {
        Item(type);
        Host.Frames(1);
        // Holding for twenty frames settles the scale at 0.95 and the group alpha at 0.8;
        // releasing brings both back to 1.
        Host.Press(itemObject);
        Host.Frames(20);
        AssertNear(Vector3.one * 0.95f, itemObject.transform.localScale);
        Assert.Equal(0.8f, group.alpha, 4);

        Host.Release(itemObject);
        Host.Frames(20);
        AssertNear(Vector3.one, itemObject.transform.localScale);
        Assert.Equal(1f, group.alpha, 4);
    }

    [Fact]
    public void NewButtonOnQuitStopsTheVideoReleasesItsTargetTextureAndKillsTweens()
    {
        Item(typeof(New_Button));
        Host.Frames(1);
        VideoPlayer player = itemObject.GetComponent<VideoPlayer>();
        // A RenderTexture is attached so that Quit has one to release.
        player.targetTexture = new RenderTexture();
        Host.Press(itemObject);
        Host.Frames(2);
        Vector3 pressed = itemObject.transform.localScale;

        // Quitting two frames into the press animation leaves the scale where it stood after
        // twenty more frames, which shows the tween was killed.
        Host.Quit();
        Host.Frames(20);
        Assert.False(player.isPlaying);
        Assert.Null(player.targetTexture);
        Assert.Equal(pressed, itemObject.transform.localScale);
    }
}
