/*
 * Runs one menu item that is shown while it sits within range of a fixed point, and that launches
 * or switches screens when activated. Start prepares a looping streaming-assets video and attaches
 * click listeners to two named scene images. Update then tracks whether the item is in range.
 * Crossing the range shows or hides the title, text and video. While in range, Enter, Shift, Space
 * or those images trigger the item. Every activation runs through OnPointerClick, which counts the
 * launch, logs the press, may load a scene and then starts the configured target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Video;
using Image = UnityEngine.UI.Image;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class test_button : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Invoked on every activation, whether it comes from a pointer, the Start image or the Enter
    /// key. It runs before launch counting, logging and scene switching.
    /// </summary>
    public Action onClickCallback;

    public string appPath;
    [Header("起動ファイルパス設定")]
    public string exePath = @"C:\Path\To\YourApp.exe";
    public string htmlPath = @"C:\Path\To\YourPage.html";
    public string batPath = @"C:\Path\To\YourScript.bat";
    public string readmePath = @"C:\Path\To\ReadMe.txt";

    [Header("動画ファイル名（例: sample.mp4）")]
    public string videoFileName;

    [Header("1=App, 2=exe, 3=bat, 4=html")]
    public int launchType = 1;
    [Header("1=Start, 2=説明, 3=Title戻る, 4=System")]
    public int ButtonID;

    [Header("ReadMe起動対象Image名")]
    private string readmeTriggerImageName = "ReadMe";

    private Image readmeTriggerImage;

    [Header("GameStartを起動する別Image名")]
    public string gameStartTriggerImageName = "Start";
    private Image gameStartTriggerImage;

    /// <summary>
    /// Static, so every instance shares it and it outlives scene loads. OnPointerClick sets it true
    /// and nothing in this class sets it back.
    /// </summary>
    public static bool lunch_App = false;

    [Header("UI要素")]
    public RawImage rawImage; // 表示先の RawImage

    private VideoPlayer _videoPlayer;



    [Header("動画表示条件")]
    public Vector3 targetPosition = new Vector3(328, 339, 0);

    public Text uiText;
    public Text uiText_2;

    /// <summary>
    /// Distance threshold in world units: a distance below range enters, and a distance of range or
    /// more leaves.
    /// </summary>
    public float range = 1f;
    public string exp = "こんにちは、これはテキストです。";
    public string title = "タイトル";

    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private RectTransform rectTran;

    /// <summary>
    /// Holds the previous frame's state, so show and hide run only when the range boundary is
    /// crossed. It also gates the key and image handlers.
    /// </summary>
    bool isInRange = false;

    void Start()
    {
        rawImage.gameObject.SetActive(false);
        uiText.gameObject.SetActive(false);
        uiText_2.gameObject.SetActive(false);
       

        if (!string.IsNullOrEmpty(videoFileName))
        {
            string url = Path.Combine(Application.streamingAssetsPath, videoFileName);

            // Reuses a VideoPlayer already on this object, otherwise adds one.
            _videoPlayer = GetComponent<VideoPlayer>();
            if (_videoPlayer == null)
            {
                _videoPlayer = gameObject.AddComponent<VideoPlayer>();
            }

            _videoPlayer.source = VideoSource.Url;
            _videoPlayer.url = url;
            _videoPlayer.isLooping = true;

            // Removing before adding keeps OnVideoPrepared subscribed exactly once.
            _videoPlayer.prepareCompleted -= OnVideoPrepared;
            _videoPlayer.prepareCompleted += OnVideoPrepared;
            // Preparation finishes asynchronously, and playback starts in OnVideoPrepared, once the
            // item is in range, rather than here.
            _videoPlayer.Prepare();
        }
        else
        {
            Debug.LogWarning("動画ファイル名が設定されていません。");
        }

        // ReadMeクリック処理追加
        if (!string.IsNullOrEmpty(readmeTriggerImageName))
        {
            GameObject readmeObj = GameObject.Find(readmeTriggerImageName);
            if (readmeObj != null)
            {
                readmeTriggerImage = readmeObj.GetComponent<Image>();
                // Each instance adds its own EventTrigger to the shared ReadMe object, so every
                // instance listens. Only an instance that is currently in range reacts.
                EventTrigger trigger = readmeObj.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
                entry.callback.AddListener((data) =>
                {
                    if (isInRange)
                    {
                        LaunchReadMe();
                    }
                });
                trigger.triggers.Add(entry);
            }
        }

        // GameStartクリックで別Imageに反応するように設定
        if (!string.IsNullOrEmpty(gameStartTriggerImageName))
        {
            GameObject gameStartObj = GameObject.Find(gameStartTriggerImageName);
            if (gameStartObj != null)
            {
                gameStartTriggerImage = gameStartObj.GetComponent<UnityEngine.UI.Image>();
                EventTrigger eventTrigger = gameStartObj.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
                entry.callback.AddListener((data) =>
                {
                    if (isInRange)
                    {
                        // Pops the Start image to 0.95 and back to 1 over 0.24 s each way. The
                        // click is then handled exactly as if this item had been clicked.
                        gameStartTriggerImage.transform.DOScale(0.95f, 0.24f).SetEase(Ease.OutCubic).OnComplete(() => { gameStartTriggerImage.transform.DOScale(1f, 0.24f).SetEase(Ease.OutCubic); });
                        OnPointerClick(null);
                    }
                });
                eventTrigger.triggers.Add(entry);
            }
        }
    }

    void Update()
    {
        // Example with range 1: a distance of 0.5 while out of range switches to in range and
        // shows the item once. A later distance of 1.0 hides it again.
        float distance = Vector3.Distance(transform.position, targetPosition);

        if (!isInRange && distance < range)
        {
            isInRange = true;
            ShowAndPlayVideo();
        }
        else if (isInRange && distance >= range)
        {
            isInRange = false;
            HideAndStopVideo();
        }

        if (isInRange)
        {
            // Enter is only honoured while in range, so only the item at the target point reacts.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                OnPointerClick(null);
            }
        }

        if (isInRange)
        {
            // Left Shift or Space opens the readme instead of launching.
            if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.Space))
            {
                LaunchReadMe();
            }
        }
    }

    void ShowAndPlayVideo()
    {
        uiText.text = title;
        uiText.gameObject.SetActive(true);
        uiText_2.text = exp;
        uiText_2.gameObject.SetActive(true);
        rawImage.gameObject.SetActive(true);
        if (_videoPlayer != null)
        {
            // Preparing again leads back to OnVideoPrepared, which binds the texture and starts
            // playback.
            _videoPlayer.Prepare();
        }
    }

    void HideAndStopVideo()
    {
        if (_videoPlayer != null)
        {
            _videoPlayer.Stop();
        }
        rawImage.gameObject.SetActive(false);
        uiText.gameObject.SetActive(false);
        uiText_2.gameObject.SetActive(false);
    }

    private void OnVideoPrepared(VideoPlayer vp)
    {
        // The player's texture only exists after preparation, so the RawImage is bound here rather
        // than in Start. Only an item in range plays, so hidden items stay silent.
        rawImage.texture = vp.texture;
        if (isInRange)
        {
            vp.Play();
        }
    }

    /// <summary>
    /// Besides the event system, the Start image trigger and the Enter key also call this with null
    /// data, which the method never reads.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        lunch_App = true;
        onClickCallback?.Invoke();

        if (LaunchTracker.Instance != null)
        {
            // launchType values outside 1–4 leave the key empty, so nothing is counted.
            string gameKey = "";
            switch (launchType)
            {
                case 1: gameKey = "App"; break;
                case 2: gameKey = "Exe"; break;
                case 3: gameKey = "Bat"; break;
                case 4: gameKey = "Html"; break;
            }

            if (!string.IsNullOrEmpty(gameKey))
            {
                LaunchTracker.Instance.IncrementLaunchCount(gameKey);
            }
        }

        if (!string.IsNullOrEmpty(title))
        {
            // The press count is stored under the title as key. For example, a stored 2 becomes 3
            // and is logged as "title pressed 3 times".
            int pressCount = PlayerPrefs.GetInt(title, 0) + 1;
            PlayerPrefs.SetInt(title, pressCount);
            PlayerPrefs.Save();
            Debug.Log(Application.persistentDataPath);
            // Each press appends one timestamped line to ButtonPressLog.txt in the persistent data
            // folder.
            string logPath = Path.Combine(Application.persistentDataPath, "ButtonPressLog.txt");
            string logEntry = $"{System.DateTime.Now}: {title} pressed {pressCount} times\n";
            File.AppendAllText(logPath, logEntry);
        }
        // ボタンアクションのSceneを表示させる
        // 01 ゲームスタート
        // 02 説明ページ
        switch (ButtonID) {
            // ButtonID 1–4 each load a scene and 5 opens the readme; any other value changes no
            // screen. Execution continues past LoadScene, so the launch switch below still runs.
            case 1:
                SceneManager.LoadScene("Ring");
                break;
            case 2:
                SceneManager.LoadScene("explane");
                break;
            case 3:
                SceneManager.LoadScene("Title");
                break;
            case 4:
                SceneManager.LoadScene("System");
                break;
            case 5:
                LaunchReadMe();
                break;
        }

        // アプリケーションの起動
        switch (launchType) {
            case 1:
                LaunchApp();
                break;
            case 2:
                LaunchEXE();
                break;
            case 3:
                LaunchBAT();
                break;
            case 4:
                LaunchHTML();
                break;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Press feedback: shrink to 0.95 and fade to 0.8 alpha. OnPointerUp restores both, and
        // _canvasGroup must be assigned.
        transform.DOScale(0.95f, 0.24f).SetEase(Ease.OutCubic);
        _canvasGroup.DOFade(0.8f, 0.24f).SetEase(Ease.OutCubic);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.DOScale(1f, 0.24f).SetEase(Ease.OutCubic);
        _canvasGroup.DOFade(1f, 0.24f).SetEase(Ease.OutCubic);
    }

    void LaunchApp()
    {
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
        {
            FileName = appPath,
            UseShellExecute = true
        })?.Dispose();
    }

    void LaunchEXE()
    {
        // With shell execution the operating system opens the path, starting an executable
        // directly or any other file with its associated program.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
        {
            FileName = exePath,
            UseShellExecute = true
        })?.Dispose();
    }

    private void LaunchBAT()
    {
        // The path is wrapped in double quotes for cmd below, so a path that itself contains a
        // quote is refused with a warning.
        if (!string.IsNullOrEmpty(batPath) && batPath.IndexOf('"') >= 0)
        {
            Debug.LogWarning("batパスに使用できない文字が含まれています。");
            return;
        }

        // cmd /c runs the script and then exits. The surrounding quotes keep a path with spaces as
        // one argument.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
        {
            FileName = "cmd.exe",
            Arguments = "/c \"" + batPath + "\"",
            UseShellExecute = false
        })?.Dispose();
    }

    private void LaunchHTML()
    {
        // Shell execution hands the page to whatever program is associated with it.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
        {
            FileName = htmlPath,
            UseShellExecute = true
        })?.Dispose();
    }

    private void LaunchReadMe()
    {
        // An empty path only logs a warning; otherwise the file opens with its associated program.
        if (!string.IsNullOrEmpty(readmePath))
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = readmePath,
                UseShellExecute = true
            })?.Dispose();
        }
        else
        {
            Debug.LogWarning("ReadMeパスが設定されていません。");
        }
    }
}
