/*
 * Each frame, finds the child whose direction from centerPoint is closest in angle to
 * centerPoint's up direction, within detectionThreshold degrees. The panel text and video switch
 * only when that child changes.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Video;


public class ItemDetector : MonoBehaviour
{
    public Transform centerPoint; // 中央（画面中央）
    public TextMeshProUGUI infoText; // 表示するテキスト
    public VideoPlayer videoPlayer;
    public GameObject infoPanel;
    public float detectionThreshold = 30f; // 中央に近いと判定される角度（度）

    private ItemButton currentItem;

    void Update()
    {
        // 「角度」で.ターゲットとの距離測定。ベクトルではない。
        ItemButton closestItem = null;
        float minDistance = float.MaxValue;

        foreach (Transform child in transform)
        {
            // Only the direction to each child counts, not its distance from the center.
            Vector3 diff = (child.position - centerPoint.position).normalized;
            float angle = Vector3.Angle(centerPoint.up, diff);

            // Example with threshold 30: children at 20° and 10° give 10°, and one at 40° is never
            // chosen.
            if (angle < minDistance && angle < detectionThreshold)
            {
                closestItem = child.GetComponent<ItemButton>();
                minDistance = angle;
            }
        }

        // When no child is within the threshold, the previous item and its display stay as they
        // are.
        if (closestItem != null && closestItem != currentItem)
        {
            currentItem = closestItem;
            ShowInfo(currentItem);
        }
    }

    void ShowInfo(ItemButton item)
    {
        // テキストを変更する
        infoPanel.SetActive(true);

        infoText.text = item.itemName;

        if (videoPlayer != null && item.videoClip != null)
        {
            // The clip is only replaced and played when both the player and the item's clip are
            // set; otherwise the old clip keeps playing.
            videoPlayer.clip = item.videoClip;
            videoPlayer.Play();
        }
    }
}
