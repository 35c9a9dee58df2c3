// Plays the engine's part for the launcher's ring screen, built as its scene would hold it, from the
// project's own classes. Reads key names from standard input, one a line (Left, Right, Up, Down,
// Enter, Space, Shift), presses each for one frame, runs the frames until the turn has ended and
// prints what the screen shows. End of input quits the application.
using System;
using System.Collections.Generic;
using System.Threading;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

const float frame = 1f / 60f;
var keys = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
{
    ["Left"] = KeyCode.LeftArrow, ["Right"] = KeyCode.RightArrow, ["Up"] = KeyCode.UpArrow, ["Down"] = KeyCode.DownArrow,
    ["Enter"] = KeyCode.Return, ["Space"] = KeyCode.Space, ["Shift"] = KeyCode.LeftShift,
};

new GameObject("LaunchTracker").AddComponent<LaunchTracker>();
Text title = new GameObject("Title").AddComponent<Text>();
Text explanation = new GameObject("Explanation").AddComponent<Text>();
RawImage video = new GameObject("Video").AddComponent<RawImage>();

var ringObject = new GameObject("Ring");
ringObject.AddComponent<RectTransform>();
Ring ring = ringObject.AddComponent<Ring>();
ring.count = 20;
// The Ring's own default focus, at the top of the ring: the item standing here is in range.
GameObject front = new GameObject("func_etc");
front.transform.position = new Vector3(0, ring.baseRadius, 0);

// Menu items: id 1 takes its values from LauncherConfig.json; 2 to 4 keep these Inspector values
// until the config has entries for them.
var items = new (string title, string exp, int launchType, string path, string video)[]
{
    ("Page", "Opens apps/page.html in the desktop's opener.", 4, "apps/page.html", "page.mp4"),
    ("Game", "Starts apps/game.exe.", 2, "apps/game.exe", "game.mp4"),
    ("Script", "Runs apps/hello.bat through cmd.exe.", 3, "apps/hello.bat", "hello.mp4"),
};
ring.prefabs = new GameObject[items.Length + 1];
for (int id = 1; id <= ring.prefabs.Length; id++)
{
    GameObject prefab = Host.Prefab("MenuItem" + id);
    prefab.AddComponent<RectTransform>();
    New_Button item = prefab.AddComponent<New_Button>();
    Host.Set(item, "configButtonId", id);
    Host.Set(item, "_canvasGroup", prefab.AddComponent<CanvasGroup>());
    item.uiText = title;
    item.uiText_2 = explanation;
    item.rawImage = video;
    item.readmePath = "apps/ReadMe.txt";
    if (id > 1)
    {
        var (name, exp, launchType, path, file) = items[id - 2];
        (item.title, item.exp, item.launchType, item.videoFileName) = (name, exp, launchType, file);
        (item.htmlPath, item.exePath, item.batPath) = (path, path, path);
    }
    ring.prefabs[id - 1] = prefab;
}

Run(1);
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (!keys.TryGetValue(line.Trim(), out KeyCode key))
    {
        Console.WriteLine("keys: " + string.Join(", ", keys.Keys));
        continue;
    }
    Host.Press(key);
    Run((int)(ring.rotateDuration / frame) + 3);
    Show();
}
Host.Quit();
Console.WriteLine("quit");

// Runs the frames in real time, as the player would, so that started programs have time to answer.
void Run(int frames)
{
    for (int i = 0; i < frames; i++)
    {
        Host.Frames(1, frame);
        Thread.Sleep(16);
    }
}

void Show()
{
    VideoPlayer player = null;
    foreach (Transform child in ringObject.transform)
        if (Vector3.Distance(child.position, front.transform.position) < 1f) player = child.GetComponent<VideoPlayer>();
    Console.WriteLine(Host.Active(title.gameObject)
        ? $"== screen: {title.text} | {explanation.text} | video {(player != null && player.isPlaying && Host.Active(video.gameObject) ? "playing" : "stopped")}"
        : "== screen: no item in range");
}
