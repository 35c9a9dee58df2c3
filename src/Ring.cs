/*
 * Instantiates count prefabs as children on a circle of radius baseRadius and turns the ring one
 * slot per arrow key or scrollbar step. RotateCircle tweens currentAngle toward an accumulated
 * targetAngle, and each tween update calls UpdatePositions to reposition and rescale every child,
 * so children nearer focusTarget grow toward maxScale. The public static Input_count holds the
 * selected slot, kept in 0..count-1 by both the key and scrollbar paths.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class Ring : MonoBehaviour {
    [Header("表示数設定")]
    public int count = 8;
    [Header("半径設定 (基準解像度用)")]
    public float baseRadius = 300f;
    [Header("回転設定")]
    public float rotateDuration = 0.5f;
    [Header("スケール設定")]
    public float minScale = 0.8f;
    public float maxScale = 1.2f;

    [Header("スクロール設定")]
    public Scrollbar rotationScrollbar;
    private float lastScrollbarValue;

    [Header("Prefab設定")]
    public GameObject[] prefabs;  // Inspectorでセットするオブジェクト一覧

    [Header("RectTransform初期設定")]
    public Vector2 initialAnchorMin = new Vector2(0, 0.5f);
    public Vector2 initialAnchorMax = new Vector2(0, 0.5f);
    public Vector2 initialPivot = new Vector2(0.5f, 0.5f);
    public Vector2 initialAnchoredPosition = Vector2.zero;

    public RectTransform focusTarget;  // 指定オブジェクト（指定座標 or ターゲットへの参照）

    private RectTransform rectTransform;
    private GameObject[] placedObjects;
    private float currentAngle = 0f;

    // 目標角度や現在のTween保持
    private float targetAngle = 0f;
    private Tween currentTween;


    /// <summary>
    /// Static, so it keeps its value across scene loads and is shared by every Ring.
    /// </summary>
    public static int Input_count;

    void Start() {
        rectTransform = GetComponent<RectTransform>();

        // RectTransform初期設定をInspector設定値で再適用
        rectTransform.anchorMin = initialAnchorMin;
        rectTransform.anchorMax = initialAnchorMax;
        rectTransform.pivot = initialPivot;
        rectTransform.anchoredPosition = initialAnchoredPosition;

        placedObjects = new GameObject[count];
        for (int i = 0; i < count; i++) {
            // Prefabs repeat cyclically, e.g. 3 prefabs with count 8 give 0,1,2,0,1,2,0,1.
            GameObject obj = Instantiate(prefabs[i % prefabs.Length], transform);
            placedObjects[i] = obj;
        }
        UpdatePositions();

        // Scrollbar のイベント登録と初期値設定
        if (rotationScrollbar != null) {
            lastScrollbarValue = rotationScrollbar.value;
            // Matching the step count to the slot count makes each scrollbar step equal one slot.
            if (rotationScrollbar.numberOfSteps != count)
                rotationScrollbar.numberOfSteps = count;
            rotationScrollbar.onValueChanged.AddListener(OnScrollbarValueChanged);

        }

    }

    void Update() {
        // 左右キーで配置回転
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow)) {
            // With count 8 each press turns the ring by 45°, Left/Up positive and Right/Down
            // negative, with the index moving the opposite way.
            RotateCircle(360f / count);
            Input_count--;
        } else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.DownArrow)) {
            RotateCircle(-360f / count);
            Input_count++;
        }
        // Keeps the index in range, e.g. with count 8, -1 % 8 is -1, and adding 8 gives 7.
        Input_count %= count;
        if (Input_count < 0) Input_count += count;
    }

    void RotateCircle(float angleDelta) {
        // 目標角度を更新
        targetAngle += angleDelta;
        // 実行中のアニメーションがあれば停止
        if (currentTween != null && currentTween.IsActive()) {
            currentTween.Kill();
        }
        // 現在の角度から目標角度までアニメーション
        float startAngle = currentAngle;
        // The getter returns the captured startAngle, so a replacement tween continues from
        // wherever the killed one stopped.
        currentTween = DOTween.To(() => startAngle, x => {
            currentAngle = x;
            UpdatePositions();
        }, targetAngle, rotateDuration)
            .SetEase(Ease.OutBack);
    }

    void UpdatePositions() {
        // ターゲット位置の決定（指定座標がなければ画面中央上）
        Vector3 targetPos = (focusTarget != null) ? focusTarget.position : new Vector3(0, baseRadius, 0);

        for (int i = 0; i < count; i++) {
            // Slot i sits at i·360/count degrees plus the ring rotation, e.g. count 8, i = 2 and
            // currentAngle 45 give 135°.
            float angle = (i * Mathf.PI * 2f / count) + (currentAngle * Mathf.Deg2Rad);
            float x = Mathf.Cos(angle) * baseRadius;
            float y = Mathf.Sin(angle) * baseRadius;

            placedObjects[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);

            // 距離とスケール係数計算
            float distance = Vector3.Distance(placedObjects[i].transform.position, targetPos);
            // The range is reversed so nearer means larger: with baseRadius 300, distance 0 gives
            // t 1, distance 300 gives t 0.5 (scale 1.0 with the defaults), and 600 or more gives
            // minScale.
            float t = Mathf.InverseLerp(baseRadius * 2f, 0f, distance);
            float scaleFactor = Mathf.Lerp(minScale, maxScale, t);

            placedObjects[i].transform.localScale = Vector3.one * scaleFactor;
        }
    }

    // スクロールバーのイベントハンドラ
    void OnScrollbarValueChanged(float newValue) {
        // 値をステップのいずれかの位置にスナップさせる
        int newIndex = Mathf.RoundToInt(newValue * (count - 1));
        float snappedValue = (float)newIndex / (count - 1);

        // スナップ位置と現在値が異なる場合、無限ループを再入しないように通知なしで値を上書き
        if (!Mathf.Approximately(newValue, snappedValue)) {
            rotationScrollbar.SetValueWithoutNotify(snappedValue);
        }

        // スクロールバーによる角度を計算し回転に反映
        float anglePerStep = 360f / count;
        // Steps are measured from the last snapped value, e.g. moving from index 4 to index 6
        // gives stepDiff 2 and a rotation of -90° with count 8.
        int stepDiff = newIndex - Mathf.RoundToInt(lastScrollbarValue * (count - 1));
        if (stepDiff != 0) {
            // 指定のステップ数だけ回転するアニメーションを実行
            RotateCircle(-anglePerStep * stepDiff);

            // インデックスをステップ分更新
            Input_count = (Input_count + stepDiff) % count;
            if (Input_count < 0) Input_count += count;
        }

        // The snapped value is stored, not the raw one, so the next change is measured from an
        // exact step.
        lastScrollbarValue = snappedValue;
    }
}
