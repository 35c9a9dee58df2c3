/*
 * Drives one launcher tile in a Unity UI. On Start it reads LauncherConfig.json from beside the
 * data folder, creating the file if it is absent. It copies the entry whose buttonId matches
 * configButtonId into its own text and path fields, then attaches click listeners to the scene
 * objects it finds by name. Each frame Update measures the distance to the object named
 * targetImageObjectName; entering range shows the title, description and looping video, and
 * leaving range hides and stops them. While in range, Enter, a click or the Start image runs
 * OnPointerClick, which counts the launch, loads a scene chosen by ButtonID and starts the file
 * chosen by launchType.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Diagnostics;
using System.IO;
using System;
using DG.Tweening;

public class New_Button : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
{
    [Header("JSON設定用")]
    [SerializeField] private int configButtonId = 1; // このボタンが担当するJSON内のID
    private AppConfig currentConfig; // 読み込んだ設定を格納

    [Header("起動ファイルパス設定 (JSONから上書きされます)")]
    public string exePath = @"C:\Path\To\YourApp.exe";
    public string htmlPath = @"C:\Path\To\YourPage.html";
    public string batPath = @"C:\Path\To\YourScript.bat";
    public string appPath;
    public string readmePath = @"C:\Path\To\ReadMe.txt";

    [Header("動画ファイル名（例: sample.mp4）")]
    public string videoFileName;

    /// <summary>
    /// launchType picks both the LaunchTracker key and the Launch method that OnPointerClick calls;
    /// a value outside 1–4 launches nothing and skips the tracker increment.
    /// </summary>
    [Header("1=App, 2=exe, 3=bat, 4=html")]
    public int launchType = 1;

    /// <summary>
    /// The click handler also accepts 5, which opens the readme instead of changing scene; any
    /// other value loads no scene.
    /// </summary>
    [Header("1=Start, 2=説明, 3=Title戻る, 4=System")]
    public int ButtonID;
    /// <summary>
    /// Invoked first in OnPointerClick, before counting, scene loading or launching; leaving it
    /// null is allowed.
    /// </summary>
    public Action onClickCallback;

    [Header("ReadMe起動対象Image名")]
    private string readmeTriggerImageName = "ReadMe";     // 起動対象Image名
    private Image readmeTriggerImage;
    [Header("GameStartを起動する別Image名")]
    public string gameStartTriggerImageName = "Start";
    private Image gameStartTriggerImage;
    /// <summary>
    /// Static, so every button shares one flag; any click sets it to true and nothing here resets
    /// it.
    /// </summary>
    public static bool lunch_App;

    [Header("動画表示条件")]
    public string targetImageObjectName = "func_etc";
    /// <summary>
    /// Distance threshold compared against the target object each frame; with no target found the
    /// distance counts as 0, so any positive range keeps the button permanently in range.
    /// </summary>
    public float range = 1f;

    [Header("UI要素")]
    public RawImage rawImage;
    private VideoPlayer _videoPlayer;
    public Text uiText;
    public Text uiText_2;
    private Transform targetImageTransform;

    public string exp = "こんにちは、これはテキストです。";
    public string title = "タイトル";

    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private RectTransform rectTran;
    /// <summary>
    /// Gates video playback, both keyboard shortcuts and both image click listeners; only Update
    /// changes it.
    /// </summary>
    private bool isInRange = false;

    // JSONファイルのパス
    private string configPath;

    void Start()
    {
        // 初期化: 設定を読み込んでから各種登録を行う
        LoadOrCreateConfig();
        // Must follow LoadOrCreateConfig, which sets configPath, and must precede the video setup
        // below, because it can replace videoFileName.
        ApplyConfig();
        DebugConfig(); // 読み込んだパスと値を確認するデバッグ出力

        // 動画表示条件のオブジェクトを取得
        if (!string.IsNullOrEmpty(targetImageObjectName))
        {
            // GameObject.Find returns only active objects; if nothing matches,
            // targetImageTransform stays null and Update treats the distance as 0.
            GameObject tgt = GameObject.Find(targetImageObjectName);
            if (tgt != null)
            {
                targetImageTransform = tgt.transform;
            }
            else
            {
                UnityEngine.Debug.LogWarning($"指定されたオブジェクトが見つかりません: {targetImageObjectName}");
            }
        }

        // 初期化で非表示にしておく
        rawImage.gameObject.SetActive(false);
        uiText.gameObject.SetActive(false);
        uiText_2.gameObject.SetActive(false);

        // VideoPlayerを取得または追加
        if (!string.IsNullOrEmpty(videoFileName))
        {
            // Reuses a VideoPlayer already on this object or adds one, so a button never ends up
            // with a second player.
            _videoPlayer = GetComponent<VideoPlayer>();
            if (_videoPlayer == null)
            {
                _videoPlayer = gameObject.AddComponent<VideoPlayer>();
            }

            _videoPlayer.source = VideoSource.Url;
            // Resolves relative to the data folder, e.g. a data folder game_Data with sample.mp4
            // gives game_Data/../games/sample.mp4, a games folder next to it.
            _videoPlayer.url = Path.Combine(Application.dataPath, "../games", videoFileName);

            _videoPlayer.isLooping = true;
            _videoPlayer.prepareCompleted -= OnVideoPrepared; // 二重登録防止
            _videoPlayer.prepareCompleted += OnVideoPrepared;
            // Prepare only loads the clip; OnVideoPrepared assigns the texture and plays it just
            // when isInRange is true, so the video stays idle until the target comes close.
            _videoPlayer.Prepare();
        }
        else
        {
            UnityEngine.Debug.LogWarning("動画ファイルのフルパスが設定されていません。");
        }

        // ReadMe起動対象Imageを取得してイベント登録
        if (!string.IsNullOrEmpty(readmeTriggerImageName))
        {
            GameObject readmeObj = GameObject.Find(readmeTriggerImageName);
            if (readmeObj != null)
            {
                readmeTriggerImage = readmeObj.GetComponent<Image>();

                // Every New_Button instance adds its own EventTrigger to the shared ReadMe object,
                // and the isInRange check lets only the instance currently near the target open
                // its readme.
                EventTrigger eventTrigger = readmeObj.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback.AddListener((data) =>
                {
                    if (isInRange)
                    {
                        LaunchReadMe();
                    }
                });

                eventTrigger.triggers.Add(entry);
            }
        }

        // GameStart起動対象Imageを取得してイベント登録
        if (!string.IsNullOrEmpty(gameStartTriggerImageName))
        {
            GameObject startObj = GameObject.Find(gameStartTriggerImageName);
            if (startObj != null)
            {
                gameStartTriggerImage = startObj.GetComponent<Image>();

                EventTrigger eventTrigger = startObj.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback.AddListener((data) =>
                {
                    // The image tween shrinks the Start image to 0.95 and then returns it to 1;
                    // OnPointerClick receives null because it never reads the event data.
                    if (isInRange)
                    {
                        // クリック時にスケールを調整する（既存のアニメーションがあるため最小限）
                        gameStartTriggerImage.transform
                            .DOScale(0.95f, 0.24f)
                            .SetEase(Ease.OutBack)
                            .OnComplete(() => gameStartTriggerImage.transform.DOScale(1f, 0.24f).SetEase(Ease.OutBack));

                        // 自身のクリック処理を呼び出す
                        this.OnPointerClick(null);
                    }
                });

                eventTrigger.triggers.Add(entry);
            }
        }
    }

    private void LoadOrCreateConfig()
    {
        // 実行ファイルの一つ上の階層を基準とする
        // DataPathが「game_Data」の場合、親は「Windows_条件分岐」フォルダを指す
        configPath = Path.Combine(Application.dataPath, "../LauncherConfig.json");

        // ファイルが存在しなければ新規作成
        if (!File.Exists(configPath))
        {
            // Writes a single sample entry with buttonId 1 as a template to edit; an existing file
            // is never overwritten.
            LauncherConfig newConfig = new LauncherConfig();
            newConfig.apps = new AppConfig[]
            {
                new AppConfig
                {
                    buttonId = 1,
                    title = "デフォルトアプリ",
                    exp = "これはサンプルです。",
                    exePath = @"C:/Path/To/App.exe",
                    htmlPath = @"C:/Path/To/Page.html",
                    batPath = @"C:/Path/To/Script.bat",
                    appPath = @"/Applications/Sample.app",
                    readmePath = @"C:/Path/To/ReadMe.txt",
                    videoFileName = "sample.mp4",
                    launchType = 1
                }
            };

            // The true argument pretty-prints the JSON so the generated file is readable by hand.
            string json = JsonUtility.ToJson(newConfig, true);
            File.WriteAllText(configPath, json);

            UnityEngine.Debug.Log($"LauncherConfig.json を自動生成しました: {configPath}");
        }
    }

    private void ApplyConfig()
    {
        if (!File.Exists(configPath))
        {
            // Without a file, currentConfig stays null and the inspector values remain in effect.
            return;
        }

        string json = File.ReadAllText(configPath);
        LauncherConfig config = JsonUtility.FromJson<LauncherConfig>(json);

        // 配列から自分のIDと一致する設定を探す
        foreach (var app in config.apps)
        {
            // The first entry with a matching buttonId wins; later entries with the same id are
            // ignored.
            if (app.buttonId == configButtonId)
            {
                currentConfig = app;
                break;
            }
        }

        if (currentConfig != null)
        {
            // 値を反映
            title = currentConfig.title;
            exp = currentConfig.exp;

            // パスを上書き
            exePath = currentConfig.exePath;
            htmlPath = currentConfig.htmlPath;
            batPath = currentConfig.batPath;
            appPath = currentConfig.appPath;
            readmePath = currentConfig.readmePath;

            videoFileName = currentConfig.videoFileName;
            launchType = currentConfig.launchType;
        }
        else
        {
            UnityEngine.Debug.LogWarning($"設定が見つかりません: ButtonId={configButtonId}");
        }
    }

    // デバッグ用: 読み込んだ設定値を出力する
    private void DebugConfig()
    {
        // Reads the file a second time purely for logging; nothing here changes the applied
        // settings.
        UnityEngine.Debug.Log($"[Debug] Config Path: {configPath}");
        bool exists = File.Exists(configPath);
        UnityEngine.Debug.Log($"[Debug] File Exists: {exists}");
        if (exists)
        {
            string raw = File.ReadAllText(configPath);
            UnityEngine.Debug.Log($"[Debug] JSON Content:\n{raw}");
        }
        else
        {
            UnityEngine.Debug.LogWarning("[Debug] Config file not found.");
        }

        if (currentConfig != null)
        {
            UnityEngine.Debug.Log($"[Debug] Current Config - buttonId:{currentConfig.buttonId}, title:{currentConfig.title}, exePath:{currentConfig.exePath}");
        }
        else
        {
            UnityEngine.Debug.LogWarning("[Debug] currentConfig is null");
        }
    }

    void Update()
    {
        // 対象オブジェクトとの距離を計算
        float distance = (targetImageTransform != null)
            ? Vector3.Distance(transform.position, targetImageTransform.position)
            : 0f;

        // 距離範囲に入ったら動画再生・テキスト表示
        if (!isInRange && distance < range)
        {
            // isInRange is set before ShowAndPlayVideo so that OnVideoPrepared, which can fire
            // later, already sees true and starts playback. A distance exactly equal to range
            // counts as out: with range 1, distance 0.99 enters and 1.0 leaves.
            isInRange = true;
            ShowAndPlayVideo();
        }
        // 範囲外になったら動画停止・テキスト非表示
        else if (isInRange && distance >= range)
        {
            isInRange = false;
            HideAndStopVideo();
        }

        // 範囲内でのみエンターキーをOnPointerClickと同じ処理にする
        if (isInRange)
        {
            // Enter runs the full click path, including scene loading and launching, not only the
            // visual press.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                OnPointerClick(null);
            }
        }

        // 範囲内でのみ左シフト・スペースキーを LaunchReadMe() と同じ処理にする
        if (isInRange)
        {
            // Either Left Shift or Space opens the readme, the same action as clicking the ReadMe
            // image.
            if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.Space))
            {
                LaunchReadMe();
            }
        }
    }

    private void ShowAndPlayVideo()
    {
        uiText.text = title;
        uiText.gameObject.SetActive(true);

        uiText_2.text = exp;
        uiText_2.gameObject.SetActive(true);

        rawImage.gameObject.SetActive(true);
        if (_videoPlayer != null)
        {
            // Prepare is called again instead of Play, so playback starts in OnVideoPrepared once
            // the clip is ready.
            _videoPlayer.Prepare();
        }
    }

    private void HideAndStopVideo()
    {
        if (_videoPlayer != null)
        {
            // Stop resets the player, which is why ShowAndPlayVideo prepares it again on the next
            // entry into range.
            _videoPlayer.Stop();
        }
        rawImage.gameObject.SetActive(false);
        uiText.gameObject.SetActive(false);
        uiText_2.gameObject.SetActive(false);
    }

    private void OnVideoPrepared(VideoPlayer vp)
    {
        // The texture is refreshed on every prepare; a prepare that completes after the button has
        // left range leaves the video idle.
        rawImage.texture = vp.texture;
        // 範囲内のときだけ再生する
        if (isInRange)
        {
            vp.Play();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        lunch_App = true;
        onClickCallback?.Invoke();

        // カウント機能 (開いたアプリの回数をPlayerPrefsに保存)
        if (LaunchTracker.Instance != null)
        {
            // Maps launchType to a tracker key; an unknown type leaves the key empty, so no count
            // is sent.
            string appId = "";
            switch (launchType)
            {
                case 1: appId = "App"; break;
                case 2: appId = "Exe"; break;
                case 3: appId = "Bat"; break;
                case 4: appId = "Html"; break;
            }

            if (!string.IsNullOrEmpty(appId))
            {
                LaunchTracker.Instance.IncrementLaunchCount(appId);
            }
        }

        if (!string.IsNullOrEmpty(title))
        {
            // 現在のカウントを取得し、+1する
            int currentCount = PlayerPrefs.GetInt(title, 0);
            int newCount = currentCount + 1;

            // 更新してPlayerPrefsに保存
            PlayerPrefs.SetInt(title, newCount);
            PlayerPrefs.Save();

            // ログファイルに追記
            string logFilePath = Path.Combine(Application.persistentDataPath, "ButtonPressLog.txt");
            string logEntry = $"{DateTime.Now}: {title} pressed {newCount} times\n";
            File.AppendAllText(logFilePath, logEntry);
        }

        //シーン移動		
        switch (ButtonID)
        {
            // LoadScene takes effect at the end of the frame, so the launch switch below still
            // runs for the same click.
            case 1:
                SceneManager.LoadScene("Ring"); break;
            case 2:
                SceneManager.LoadScene("explane"); break;
            case 3:
                SceneManager.LoadScene("Title"); break;
            case 4:
                SceneManager.LoadScene("System"); break;
            case 5:
                LaunchReadMe();
                break;
        }

        // バインドされているファイルを起動
        switch (launchType)
        {
            // launchType 1 launches appPath, which the default config fills with an application
            // bundle path rather than a Windows path.
            case 1: LaunchApp(); break;
            case 2: LaunchEXE(); break;
            case 3: LaunchBAT(); break;
            case 4: LaunchHTML(); break;
        }
    }

    // ボタンが押されたらスケールを小さくする（押し込み感）
    public void OnPointerDown(PointerEventData eventData)
    {
        // 押している間は縮める
        transform.DOScale(0.95f, 0.24f).SetEase(Ease.OutBack);

        // 押している間に透明にする
        _canvasGroup.DOFade(0.8f, 0.24f).SetEase(Ease.OutBack);
    }

    // ボタンが離されたら元に戻す
    public void OnPointerUp(PointerEventData eventData)
    {
        // 離したら元のサイズに戻す
        transform.DOScale(1f, 0.24f).SetEase(Ease.OutBack);

        // 離したら元に戻す
        _canvasGroup.DOFade(1f, 0.24f).SetEase(Ease.OutBack);
    }

    private void LaunchApp()
    {
        ProcessStartInfo startInfo = new ProcessStartInfo();
        startInfo.FileName = appPath;
        // UseShellExecute lets the operating system open the path with its associated handler;
        // Dispose releases only the Process handle and does not stop the started program.
        startInfo.UseShellExecute = true;
        Process.Start(startInfo)?.Dispose();
    }

    private void LaunchEXE()
    {
        ProcessStartInfo startInfo = new ProcessStartInfo();
        startInfo.FileName = exePath;
        startInfo.UseShellExecute = true;
        Process.Start(startInfo)?.Dispose();
    }

    private void LaunchBAT()
    {
        // The path is wrapped in quotes for cmd, so a quote inside it would end the quoted
        // argument early; such paths are refused.
        if (batPath != null && batPath.Contains("\""))
        {
            UnityEngine.Debug.LogWarning("BATパスに不正な文字が含まれています。");
            return;
        }

        ProcessStartInfo startInfo = new ProcessStartInfo();
        // cmd /c runs the batch file and exits, and UseShellExecute must be false here to start
        // cmd.exe directly with those arguments.
        startInfo.FileName = "cmd.exe";
        startInfo.Arguments = $"/c \"{batPath}\"";
        startInfo.UseShellExecute = false;
        Process.Start(startInfo)?.Dispose();
    }

    private void LaunchHTML()
    {
        ProcessStartInfo startInfo = new ProcessStartInfo();
        // With shell execution the page opens in whatever program is registered for its file type.
        startInfo.FileName = htmlPath;
        startInfo.UseShellExecute = true;
        Process.Start(startInfo)?.Dispose();
    }

    private void LaunchReadMe()
    {
        // ReadMe.txtを起動する処理
        if (!string.IsNullOrEmpty(readmePath))
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = readmePath;
            startInfo.UseShellExecute = true;
            Process.Start(startInfo)?.Dispose();
        }
        else
        {
            UnityEngine.Debug.LogWarning("ReadMeパスが設定されていません。");
        }
    }

    private void OnApplicationQuit()
    {
        // プレイヤー終了時に動画再生を停止
        if (_videoPlayer != null)
        {
            if (_videoPlayer.isPlaying)
            {
                _videoPlayer.Stop();
            }

            // RenderTexture を使用してフレーム バッファを閉じる
            if (_videoPlayer.targetTexture != null)
            {
                _videoPlayer.targetTexture.Release(); // RenderTextureを解放
                _videoPlayer.targetTexture = null;    // 不要な参照を解除
            }
        }

        StopAllCoroutines();  // すべてのコルーチンを停止
        // KillAll stops the tweens of every object, not just this button's, which also covers the
        // press and scale tweens started above.
        DOTween.KillAll();  // すべてのDOTween操作を停止
        
    }
}
