/*
 * Tracks launch counts and total play time per game and stores them as JSON in persistentDataPath,
 * keyed by an index into gameNames. SetCurrentGame adds the running time to the previous game,
 * resets the timer, increments the new game's launch count and saves. Update adds frame time to
 * the timer, and OnApplicationQuit adds the final span and saves. JsonUtility cannot serialize a
 * Dictionary, so the map is turned into a list of gameId and data pairs on save and rebuilt from
 * it on load.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class MultiGamePlayDataRecorder : MonoBehaviour
{
    [Tooltip("ゲームIDに対応するゲーム名を順番に入れてね♡")]
    public string[] gameNames;

    private string filePath;
    private float currentPlayTime = 0f;

    [System.Serializable]
    public class GameData
    {
        public int launchCount;
        public float totalPlayTime;
    }

    [System.Serializable]
    public class GameEntry
    {
        public int gameId;
        public GameData data;
    }

    [System.Serializable]
    public class AllGamesData
    {
        public List<GameEntry> games;
    }

    /// <summary>
    /// LoadData replaces this map, so Start must call it before SetCurrentGame; otherwise the
    /// launch counted there would be discarded.
    /// </summary>
    private Dictionary<int, GameData> gameDataDict = new Dictionary<int, GameData>();
    /// <summary>
    /// -1 means no game is selected, and in that case Update and OnApplicationQuit record nothing.
    /// </summary>
    private int currentGameId = -1;

    void Start()
    {
        filePath = Path.Combine(Application.persistentDataPath, "all_games_playdata.json");

        LoadData();

        if (gameNames.Length > 0)
        {
            SetCurrentGame(0); // 最初のゲームで初期化
        }
        else
        {
            Debug.LogWarning("ゲーム名が設定されてないわよ〜！");
        }
    }

    void Update()
    {
        if (currentGameId >= 0)
        {
            currentPlayTime += Time.deltaTime;
        }
    }

    void OnApplicationQuit()
    {
        if (currentGameId >= 0)
        {
            AddPlayTimeToCurrentGame();
            SaveData();

            Debug.Log($"【{GetGameName(currentGameId)} の累計プレイ時間】{gameDataDict[currentGameId].totalPlayTime:F2}秒");
            Debug.Log($"【{GetGameName(currentGameId)} の起動回数】{gameDataDict[currentGameId].launchCount}回");
        }
    }

    public void SetCurrentGame(int gameId)
    {
        // An invalid id leaves the current game and its timer unchanged.
        if (gameId < 0 || gameId >= gameNames.Length)
        {
            Debug.LogWarning($"ゲームID {gameId} は無効よ〜");
            return;
        }

        // After 30 s in game 0, switching to game 1 adds 30 to game 0's total, resets the timer
        // and raises game 1's launch count.
        if (currentGameId != -1)
        {
            AddPlayTimeToCurrentGame();
        }

        currentGameId = gameId;
        currentPlayTime = 0f;

        if (!gameDataDict.ContainsKey(currentGameId))
        {
            gameDataDict[currentGameId] = new GameData();
        }

        gameDataDict[currentGameId].launchCount++;
        // Saving on every switch writes the new count and the finished spans; time spent since the
        // last switch is written only at quit.
        SaveData();

        Debug.Log($"【{GetGameName(currentGameId)} の起動回数】{gameDataDict[currentGameId].launchCount}回");
    }

    private void AddPlayTimeToCurrentGame()
    {
        if (gameDataDict.ContainsKey(currentGameId))
        {
            gameDataDict[currentGameId].totalPlayTime += currentPlayTime;
        }
    }

    private void LoadData()
    {
        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);
            AllGamesData allData = JsonUtility.FromJson<AllGamesData>(json);
            gameDataDict = new Dictionary<int, GameData>();
            foreach (var entry in allData.games)
            {
                // If a gameId appears more than once, the last entry wins.
                gameDataDict[entry.gameId] = entry.data;
            }
        }
        else
        {
            gameDataDict = new Dictionary<int, GameData>();
        }
    }

    private void SaveData()
    {
        AllGamesData allData = new AllGamesData();
        allData.games = new List<GameEntry>();

        foreach (var kvp in gameDataDict)
        {
            allData.games.Add(new GameEntry
            {
                gameId = kvp.Key,
                data = kvp.Value
            });
        }

        // The second argument turns on indented output.
        string jsonData = JsonUtility.ToJson(allData, true);
        File.WriteAllText(filePath, jsonData);
    }

    private string GetGameName(int gameId)
    {
        if (gameId >= 0 && gameId < gameNames.Length)
        {
            return gameNames[gameId];
        }
        return "UnknownGame";
    }
}
