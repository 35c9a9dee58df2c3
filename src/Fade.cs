/*
 * Cross-fades endlessly between random textures using two RawImages, with Front drawn over Back.
 * The front image fades out to reveal the back one and gets a new texture while invisible. It then
 * fades back in over the back image, which is swapped while hidden. Start checks the references
 * and the texture list and sets both images before starting the loop.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] private GameObject Back;
    [SerializeField] private GameObject Front;

    [Header("Textures to cycle")]
    [SerializeField] private List<Texture> textures;

    private RawImage backTex;
    private RawImage frontTex;

    void Start()
    {
        if (Back == null || Front == null)
        {
            Debug.LogError("Back or Front GameObject not assigned!");
            return;
        }

        backTex = Back.GetComponent<RawImage>();
        frontTex = Front.GetComponent<RawImage>();

        if (backTex == null || frontTex == null)
        {
            Debug.LogError("RawImage component missing on Back or Front!");
            return;
        }

        if (textures == null || textures.Count == 0)
        {
            Debug.LogError("No textures assigned!");
            return;
        }

        // 初期テクスチャをランダムに設定
        backTex.texture = textures[Random.Range(0, textures.Count)];
        // Each pick is independent, so Back and Front can start with the same texture.
        frontTex.texture = textures[Random.Range(0, textures.Count)];

        StartCoroutine(FadeLoop());
    }

    /// <summary>
    /// One pass takes about 6 s: a 2 s hold, a 1 s fade-out, a 2 s hold and a 1 s fade-in.
    /// </summary>
    IEnumerator FadeLoop()
    {
        while (true)
        {
            // 1. 2秒停止
            yield return new WaitForSeconds(2f);

            // 2. Front を1秒かけて消す
            yield return frontTex.DOFade(0f, 1f).WaitForCompletion();

            // 3. Front に次のテクスチャをセット
            frontTex.texture = textures[Random.Range(0, textures.Count)];

            // 4. 2秒停止
            yield return new WaitForSeconds(2f);

            // 5. Front を1秒かけて戻す
            yield return frontTex.DOFade(1f, 1f).WaitForCompletion();

            // 6. Back に次のテクスチャをセット
            backTex.texture = textures[Random.Range(0, textures.Count)];
        }
    }
}
