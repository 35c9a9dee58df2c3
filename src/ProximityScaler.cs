/*
 * Keeps one element of targetObjects enlarged. Arrow keys move currentIndex through the array with
 * wraparound, and ApplyScale tweens that element to maxScaleObject's local scale and every other
 * element to minScaleObject's.
 */
using UnityEngine;
using DG.Tweening;

public class ProximityScaler : MonoBehaviour
{
    [Header("対象にするオブジェクト群 (Ringなどから渡す)")]
    public GameObject[] targetObjects;

    [Header("スケール範囲を定義するオブジェクト")]
    public Transform minScaleObject;
    public Transform maxScaleObject;

    [Header("アニメーション設定")]
    public float duration = 0.5f;
    public Ease easeType = Ease.OutBack;

    /// <summary>
    /// Starts at 0, and nothing is rescaled until the first arrow key press.
    /// </summary>
    private int currentIndex; // 中央にあるオブジェクトのインデックス

    void Update()
    {
        // 左右キーで配置回転
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            currentIndex--;
            // Wraps around, e.g. index 0 with Left becomes Length - 1.
            if (currentIndex < 0) currentIndex = targetObjects.Length - 1;

            ApplyScale();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            currentIndex++;
            if (currentIndex >= targetObjects.Length) currentIndex = 0;

            ApplyScale();
        }
    }

    private void ApplyScale()
    {
        for (int i = 0; i < targetObjects.Length; i++)
        {
            GameObject obj = targetObjects[i];
            // Null entries are skipped but keep their index, so the selection can land on an empty
            // slot.
            if (obj == null) continue;

            // 現在の中央オブジェクトのみ最大スケール、それ以外は最小スケール
            Vector3 targetScale = (i == currentIndex)
                ? maxScaleObject.localScale
                : minScaleObject.localScale;

            // 指定オブジェクトスケールへ変更
            obj.transform.DOScale(targetScale, duration).SetEase(easeType);
        }
    }
}
