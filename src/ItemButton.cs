/*
 * Shows one menu entry built from an ItemData asset and launches its target file when clicked.
 * Setup must run first to copy the icon, name, path and clip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Video;
using System.Diagnostics;

// ボタンの操作内容を定義
public class ItemButton : MonoBehaviour
{
    // ボタンそのもの
    public Image iconImage;
    public TextMeshProUGUI nameText;
    public string itemName;

    // 起動対象(exe or bat)
    public string exePath;
    
    // ビデオの動画ファイル名
    public VideoClip videoClip;

    /// <summary>
    /// Copies the asset's values into this button, so later edits to the asset do not reach an
    /// entry that is already set up.
    /// </summary>
    public void Setup(ItemData data)
    {
        iconImage.sprite = data.icon;
        nameText.text = data.itemName;
        itemName = data.itemName;
        exePath = data.exePath;
        videoClip = data.videoClip;
    }

    public void OnClick()
    {
        // クリック時の演出
        transform.DOScale(1.2f, 0.1f).OnComplete(() =>
        {
            transform.DOScale(1f, 0.1f);
        });

        // パスが実際に存在するならファイルを起動
        if (System.IO.File.Exists(exePath))
        {
            Process.Start(exePath);
        }
        else
        {
            UnityEngine.Debug.LogWarning("ファイルが見つかりません: " + exePath);
        }
    }
}
