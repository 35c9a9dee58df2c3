/*
 * Builds a ring of icon instances and drives a selection around it with the arrow keys, showing
 * the chosen game's title, description and thumbnail. Start creates the icons and fills the panel
 * without animation, then wires the Play and Preview buttons. Rotation tweens the shared
 * currentAngle, re-laying out every icon on each tween step. Only when the tween completes is the
 * detail panel refreshed. selectedIndex is the state shared by keys, icon clicks, layout and the
 * panel, and games must hold at least iconCount entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class GameLauncherUI : MonoBehaviour
{
    [Header("UI References")]
    public RectTransform iconRing; // Ringオブジェクト本体（回転対象）
    public GameObject iconPrefab;  // 円周上アイコンのPrefab
    public int iconCount = 8;      // 表示するアイコン数
    public float radius = 200f;    // Ringの半径
    public float rotateDuration = 0.4f; // 回転アニメ時間

    [Header("Detail Panel")]
    public TextMeshProUGUI gameTitleText;
    public TextMeshProUGUI gameDescriptionText;
    public Image thumbnailImage;
    public UnityEngine.UI.Button playButton;     // Launchボタン
    public UnityEngine.UI.Button previewButton;  // Previewボタン（Video）

    [System.Serializable]
    public class GameData
    {
        public string title;
        public string description;
        public Sprite icon;
        public Sprite thumbnail;
        public string videoURL;
    }

    [Header("Game Data")]
    public List<GameData> games;

    private int selectedIndex = 0;
    private List<GameObject> iconInstances = new List<GameObject>();
    /// <summary>
    /// Ring rotation in degrees; UpdateIconPositions adds it to every icon's base angle.
    /// </summary>
    private float currentAngle = 0f;
    // The running turn's target angle and tween; a key pressed mid-turn steps on from this target.
    private float targetAngle = 0f;
    private Tween rotateTween;

    void Start()
    {
        InitializeRing();
        UpdateGameDetail(false);

        // 初期化時、Playボタンにリスナーを追加する
        playButton.onClick.AddListener(() => { LaunchGame(); });
        // 初期化時、Previewボタンにリスナーを追加する
        previewButton.onClick.AddListener(() => { PreviewVideo(); });
    }

    void Update()
    {
        // キー操作
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            RotateRing(1);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            RotateRing(-1);
        }
        else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Enter pops the icon at selectedIndex and launches the selected game.
            Transform iconTransform = iconInstances[selectedIndex].transform;
            AnimateClick(iconTransform);
            LaunchGame();
        }
    }

    void InitializeRing()
    {
        for (int i = 0; i < iconCount; i++)
        {
            GameObject icon = Instantiate(iconPrefab, iconRing);
            // Copies the loop variable, so each listener keeps its own index instead of the loop
            // variable's final value.
            int index = i;
            icon.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                // A click selects the icon directly, re-lays out the ring so that it is the enlarged
                // one, and refreshes the panel at once, without rotating the ring.
                selectedIndex = index;
                UpdateIconPositions(false);
                AnimateClick(icon.transform);
                UpdateGameDetail(true);
                LaunchGame();
            });

            iconInstances.Add(icon);
        }

        UpdateIconPositions(false);
    }

    void RotateRing(int direction)
    {
        // Adding iconCount keeps the sum non-negative before the modulo. With 8 icons, index 0
        // moving -1 gives (0 - 1 + 8) % 8 = 7, and index 7 moving +1 wraps to 0.
        selectedIndex = (selectedIndex + direction + iconCount) % iconCount;
        float anglePerIcon = 360f / iconCount;
        // With 8 icons each step is 45°. Moving right from 0° targets -45°, so the ring turns
        // opposite to the selection direction. The step is taken from the previous target, not the
        // mid-tween angle, and a turn still running is killed, so the ring stays on its icon grid.
        targetAngle -= direction * anglePerIcon;
        if (rotateTween != null && rotateTween.IsActive())
        {
            rotateTween.Kill();
        }

        rotateTween = DOTween.To(() => currentAngle, x =>
        {
            currentAngle = x;
            UpdateIconPositions(true);
        }, targetAngle, rotateDuration)
        .OnComplete(() =>
        {
            // Snaps to the exact target so rounding from the tween cannot accumulate over many
            // turns.
            currentAngle = targetAngle;
            UpdateGameDetail(true);
        });
    }

    void UpdateIconPositions(bool animated)
    {
        float angleStep = 2f * Mathf.PI / iconCount;
        for (int i = 0; i < iconInstances.Count; i++)
        {
            float angle = i * angleStep + currentAngle * Mathf.Deg2Rad;
            // 円周上にアイコンを配置しているだけ。
            Vector2 pos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
            RectTransform rt = iconInstances[i].GetComponent<RectTransform>();

            if (animated)
                rt.DOAnchorPos(pos, 0.25f).SetEase(Ease.OutCubic);
            else
                rt.anchoredPosition = pos;

            // Slot i shows game i, the game that selecting it puts in the panel and launches, so
            // the ring carries the icons round as it turns.
            iconInstances[i].GetComponent<Image>().sprite = games[i].icon;

            // The slot at selectedIndex is drawn at 1.2 scale; every other slot eases back to 1.
            Vector3 targetScale = (i == selectedIndex) ? Vector3.one * 1.2f : Vector3.one;
            iconInstances[i].transform.DOScale(targetScale, 0.25f).SetEase(Ease.OutBack);
        }
    }

    void AnimateClick(Transform iconTransform)
    {
        // Kills tweens already running on this transform, such as the layout scale, so the pop is
        // not overridden.
        iconTransform.DOKill();
        // The pop starts from the selected 1.2 size, goes to 1.4 in 0.1 s, then returns to 1.2 in
        // 0.1 s.
        iconTransform.localScale = Vector3.one * 1.2f;
        iconTransform.DOScale(1.4f, 0.1f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            iconTransform.DOScale(1.2f, 0.1f).SetEase(Ease.InQuad);
        });
    }

    void UpdateGameDetail(bool animated)
    {
        // The panel shows games[selectedIndex], the game whose icon is enlarged.
        GameData g = games[selectedIndex];

        if (animated)
        {
            // A zero-duration fade sets alpha to 0 at once, so the new content is swapped in while
            // hidden and then fades in over 0.3 s.
            gameTitleText.DOFade(0, 0);
            gameDescriptionText.DOFade(0, 0);
            thumbnailImage.DOFade(0, 0);

            gameTitleText.text = g.title;
            gameDescriptionText.text = g.description;
            thumbnailImage.sprite = g.thumbnail;

            gameTitleText.DOFade(1, 0.3f);
            gameDescriptionText.DOFade(1, 0.3f);
            thumbnailImage.DOFade(1, 0.3f);
        }
        else
        {
            gameTitleText.text = g.title;
            gameDescriptionText.text = g.description;
            thumbnailImage.sprite = g.thumbnail;
        }
    }

    void LaunchGame()
    {
        Debug.Log("Launching game: " + games[selectedIndex].title);
    }

    void PreviewVideo()
    {
        Debug.Log("Previewing video: " + games[selectedIndex].videoURL);
    }
}
