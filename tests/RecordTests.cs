/*
 * Checks the records that outlive a run: LaunchTracker's counts and MultiGamePlayDataRecorder's
 * per-game file. Host.Reset(root) ends one run and starts another over the same root, so the saved
 * data is read back.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class RecordTests : TestScene
{
    [Fact]
    public void LaunchTrackerKeepsOneInstanceAndItsCountsLastAcrossRuns()
    {
        LaunchTracker first = Make("first").AddComponent<LaunchTracker>();
        GameObject second = Make("second");
        second.AddComponent<LaunchTracker>();
        Assert.Same(first, LaunchTracker.Instance);
        // A second tracker does not replace the first, and its object is switched off.
        Assert.False(Host.Active(second));

        first.IncrementLaunchCount("Exe");
        first.IncrementLaunchCount("Exe");
        Host.Reset(root);
        // The two increments from before the reset are read by a new tracker as 2.
        Assert.Equal(2, Make("next").AddComponent<LaunchTracker>().GetLaunchCount("Exe"));
    }

    MultiGamePlayDataRecorder Recorder(params string[] gameNames)
    {
        var recorder = Make("recorder").AddComponent<MultiGamePlayDataRecorder>();
        recorder.gameNames = gameNames;
        return recorder;
    }

    [Fact]
    public void RecorderCountsLaunchesAddsPlayTimeAndSavesAndLoads()
    {
        MultiGamePlayDataRecorder recorder = Recorder("A", "B");
        // Game A gets four frames of 0.25, which is 1 s, then B gets two, which is 0.5 s; each
        // counts one launch, and Quit writes the file.
        Host.Frames(4, 0.25f);
        recorder.SetCurrentGame(1);
        Host.Frames(2, 0.25f);
        Host.Quit();

        string file = Path.Combine(Application.persistentDataPath, "all_games_playdata.json");
        var games = JsonUtility.FromJson<MultiGamePlayDataRecorder.AllGamesData>(File.ReadAllText(file)).games;
        Assert.Equal(new[] { (0, 1, 1f), (1, 1, 0.5f) }, games.Select(g => (g.gameId, g.data.launchCount, g.data.totalPlayTime)));
        Assert.Contains("【B の累計プレイ時間】0.50秒", Host.Log);
        Assert.Contains("【B の起動回数】1回", Host.Log);

        Host.Reset(root);
        Recorder("A", "B");
        Host.Frames(1);
        // Loading in the next run adds a launch to A, making 2.
        Assert.Contains("【A の起動回数】2回", Host.Log);
    }

    [Fact]
    public void RecorderWarnsOnAnInvalidIdAndWithoutGameNames()
    {
        MultiGamePlayDataRecorder recorder = Recorder("A");
        // This recorder has no names and gives the second warning; id 1 is past the end of ["A"].
        Recorder();
        Host.Frames(1);
        recorder.SetCurrentGame(1);
        Assert.Contains("[Warning] ゲームID 1 は無効よ〜", Host.Log);
        Assert.Contains("[Warning] ゲーム名が設定されてないわよ〜！", Host.Log);
    }
}
