/*
 * Shows a title, a description and a looping video while a named scene object is within range, and
 * turns a click into a tracked launch. Start finds the target object and sets up the VideoPlayer.
 * It also adds click triggers to two other images found by name. Update keeps the isInRange flag
 * that gates those triggers and the keyboard shortcuts. A launch bumps counters in LaunchTracker
 * and PlayerPrefs and appends to a log file. It may load a scene chosen by ButtonID, then starts
 * an external target chosen by launchType through the OS.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Diagnostics;
using System.IO;
using UnityEngine.Video;
using System;
using Debug = UnityEngine.Debug;

public class Button : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    [Header("起動ファイルパス設定")]
    public string exePath = @"C:\Path\To\YourApp.exe";
    public string htmlPath = @"C:\Path\To\YourPage.html";
    public string batPath = @"C:\Path\To\YourScript.bat";
    public string readmePath = @"C:\Path\To\ReadMe.txt";

    [Header("1=App, 2=exe, 3=bat, 4=html")]
    public int launchType = 1;

    /// <summary>
    /// Invoked on every OnPointerClick, before any counting, scene load or launch.
    /// </summary>
    public Action onClickCallback;
    /// <summary>
    /// Target started when launchType is 1.
    /// </summary>
    public string appPath;

    [Header("動画ファイル名（例: sample.mp4）")]
    public string videoFileName;

    [Header("1=Start, 2=説明, 3=Title戻る, 4=System")]
    public int ButtonID;

    /// <summary>
    /// Being private and not marked SerializeField, this is not set from the Inspector, so the
    /// lookup in Start always uses "ReadMe".
    /// </summary>
    [Header("ReadMe起動対象Image名")]
    private string readmeTriggerImageName = "ReadMe";

    [Header("GameStartを起動する別Image名")]
    public string gameStartTriggerImageName = "Start";

    private Image readmeTriggerImage;
    private Image gameStartTriggerImage;

    /// <summary>
    /// Static, so all Button instances share it; every click sets it true and nothing here resets
    /// it.
    /// </summary>
    public static bool lunch_App = false;

    [Header("UI要素")]
    public RawImage rawImage;

    private VideoPlayer _videoPlayer;
    public Text uiText;
    public Text uiText_2;

    [Header("動画表示条件")]
    public string targetImageObjectName = "func_etc";
    /// <summary>
    /// Compared against Vector3.Distance in world units between this transform and the target.
    /// </summary>
    public float range = 1.0f;
    private Transform targetImageTransform;

    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private RectTransform rectTran;

    /// <summary>
    /// Flips only when the range boundary is crossed, so show and hide each run once per crossing
    /// rather than every frame.
    /// </summary>
    private bool isInRange = false;
    public string exp = "こんにちは、これはテキストです。";
    public string title = "タイトル";

    void Start()
    {
        if (!string.IsNullOrEmpty(targetImageObjectName))
        {
            GameObject target = GameObject.Find(targetImageObjectName);
            if (target != null)
                targetImageTransform = target.transform;
            else
                Debug.LogWarning("指定されたオブジェクトが見つかりません: " + targetImageObjectName);
        }

        // rawImage, uiText and uiText_2 must be assigned; they stay hidden until the first time
        // the target comes in range.
        rawImage.gameObject.SetActive(false);
        uiText.gameObject.SetActive(false);
        uiText_2.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(videoFileName))
        {
            // For example, "sample.mp4" resolves to streamingAssetsPath/sample.mp4 and is played
            // from that URL.
            string videoPath = Path.Combine(Application.streamingAssetsPath, videoFileName);

            _videoPlayer = GetComponent<VideoPlayer>();
            if (_videoPlayer == null)
            {
                _videoPlayer = gameObject.AddComponent<VideoPlayer>();
            }

            _videoPlayer.source = VideoSource.Url;
            _videoPlayer.url = videoPath;
            _videoPlayer.isLooping = true;

            // Removing first keeps the handler from being added a second time.
            _videoPlayer.prepareCompleted -= OnVideoPrepared;
            _videoPlayer.prepareCompleted += OnVideoPrepared;
            // Preparation is asynchronous; OnVideoPrepared hands the texture to rawImage and plays
            // only if the range check already passed.
            _videoPlayer.Prepare();
        }
        else
        {
            Debug.LogWarning("動画ファイル名が設定されていません。");
        }

        if (!string.IsNullOrEmpty(readmeTriggerImageName))
        {
            GameObject triggerImageObj = GameObject.Find(readmeTriggerImageName);
            if (triggerImageObj != null)
            {
                readmeTriggerImage = triggerImageObj.GetComponent<Image>();
                // Clicks on this image do nothing unless isInRange is true at click time.
                EventTrigger trigger = triggerImageObj.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry
                {
                    eventID = EventTriggerType.PointerClick
                };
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

        if (!string.IsNullOrEmpty(gameStartTriggerImageName))
        {
            GameObject triggerImageObj = GameObject.Find(gameStartTriggerImageName);
            if (triggerImageObj != null)
            {
                gameStartTriggerImage = triggerImageObj.GetComponent<Image>();
                EventTrigger trigger = triggerImageObj.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry
                {
                    eventID = EventTriggerType.PointerClick
                };
                entry.callback.AddListener((data) =>
                {
                    if (isInRange)
                    {
                        // Same 0.95 scale and 0.24 second timing as OnPointerDown and OnPointerUp,
                        // run as a single press-and-release bounce.
                        gameStartTriggerImage.transform
                            .DOScale(0.95f, 0.24f).SetEase(Ease.OutCubic)
                            .OnComplete(() => gameStartTriggerImage.transform
                                .DOScale(1.0f, 0.24f).SetEase(Ease.OutCubic));

                        // A null eventData is fine because OnPointerClick never reads it.
                        OnPointerClick(null);
                    }
                });
                trigger.triggers.Add(entry);
            }
        }
    }

    void Update()
    {
        // Without a target the distance is 0, so any positive range counts as in range from the
        // first frame.
        float distance = targetImageTransform != null
            ? Vector3.Distance(transform.position, targetImageTransform.position)
            : 0f;

        // With range 1.0, a distance of 0.8 enters range; exactly 1.0 leaves it, because leaving
        // uses >=.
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
            // Enter acts as a click; LeftShift or Space opens the readme instead.
            if (UnityEngine.Input.GetKeyDown(KeyCode.Return) || UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                OnPointerClick(null);
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.LeftShift) || UnityEngine.Input.GetKeyDown(KeyCode.Space))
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
            _videoPlayer.Prepare();
    }

    void HideAndStopVideo()
    {
        // The next ShowAndPlayVideo calls Prepare again, and OnVideoPrepared resumes playback.
        if (_videoPlayer != null)
            _videoPlayer.Stop();
        rawImage.gameObject.SetActive(false);
        uiText.gameObject.SetActive(false);
        uiText_2.gameObject.SetActive(false);
    }

    void OnVideoPrepared(VideoPlayer vp)
    {
        rawImage.texture = vp.texture;
        if (isInRange)
            vp.Play();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        lunch_App = true;
        onClickCallback?.Invoke();

        if (LaunchTracker.Instance != null)
        {
            // A launchType outside 1 to 4 leaves this empty, so nothing is counted and nothing is
            // launched below.
            string appType = "";
            switch (launchType)
            {
                case 1: appType = "App"; break;
                case 2: appType = "Exe"; break;
                case 3: appType = "Bat"; break;
                case 4: appType = "Html"; break;
            }

            if (!string.IsNullOrEmpty(appType))
            {
                LaunchTracker.Instance.IncrementLaunchCount(appType);
            }
        }

        if (!string.IsNullOrEmpty(title))
        {
            // The title is the PlayerPrefs key, so buttons sharing a title share one counter; a
            // stored 2 becomes 3.
            int launchCount = PlayerPrefs.GetInt(title, 0) + 1;
            PlayerPrefs.SetInt(title, launchCount);
            PlayerPrefs.Save();
            Debug.Log(Application.persistentDataPath);

            string filePath = Path.Combine(Application.persistentDataPath, "ButtonPressLog.txt");
            // Produces a line such as "<local time>: Start pressed 3 times", appended to the file
            // in persistentDataPath.
            string logEntry = $"{DateTime.Now}: {title} pressed {launchCount} times\n";
            File.AppendAllText(filePath, logEntry);
        }

        // Scene loads requested here complete on a later frame, so the launch switch below still
        // runs in this call.
        switch (ButtonID)
        {
            case 1: SceneManager.LoadScene("Ring 1"); break;
            case 2: SceneManager.LoadScene("explane"); break;
            case 3: SceneManager.LoadScene("Title"); break;
            case 4: SceneManager.LoadScene("System"); break;
            // Opens the readme, then still falls through to the launchType launch.
            case 5: LaunchReadMe(); break;
        }

        switch (launchType)
        {
            case 1: LaunchApp(); break;
            case 2: LaunchEXE(); break;
            case 3: LaunchBAT(); break;
            case 4: LaunchHTML(); break;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.DOScale(0.95f, 0.24f).SetEase(Ease.OutCubic);
        // _canvasGroup must be assigned in the Inspector; the fade to 0.8 pairs with the fade back
        // to 1.0 in OnPointerUp.
        _canvasGroup.DOFade(0.8f, 0.24f).SetEase(Ease.OutCubic);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.DOScale(1.0f, 0.24f).SetEase(Ease.OutCubic);
        _canvasGroup.DOFade(1.0f, 0.24f).SetEase(Ease.OutCubic);
    }

    private void LaunchApp()
    {
        ProcessStartInfo psi = new ProcessStartInfo
        {
            FileName = appPath,
            UseShellExecute = true
        };
        // Start can return null when the shell hands the file to an already running process;
        // Dispose only releases the local handle.
        Process.Start(psi)?.Dispose();
    }

    private void LaunchEXE()
    {
        ProcessStartInfo psi = new ProcessStartInfo
        {
            FileName = exePath,
            UseShellExecute = true
        };
        Process.Start(psi)?.Dispose();
    }

    private void LaunchBAT()
    {
        ProcessStartInfo psi = new ProcessStartInfo
        {
            FileName = "cmd.exe",
            Arguments = "/c \"\"" + (batPath ?? "").Replace("\"", "") + "\"\"",
            UseShellExecute = false
        };
        Process.Start(psi)?.Dispose();
    }

    private void LaunchHTML()
    {
        ProcessStartInfo psi = new ProcessStartInfo
        {
            FileName = htmlPath,
            UseShellExecute = true
        };
        Process.Start(psi)?.Dispose();
    }

    private void LaunchReadMe()
    {
        // A null or empty path only logs a warning; nothing is started.
        if (!string.IsNullOrEmpty(readmePath))
        {
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = readmePath,
                UseShellExecute = true
            };
            Process.Start(psi)?.Dispose();
        }
        else
        {
            Debug.LogWarning("ReadMeパスが設定されていません。");
        }
    }
}
