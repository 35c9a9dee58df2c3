/*
 * Plays a one-time entrance effect when React is called. The canvas group fades in from
 * transparent while the element shrinks from 1.3 to normal size with an overshooting ease.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;


public class hyouzi : MonoBehaviour, IReactOnEnter
{
    private bool hasReacted = false;
    public RectTransform someUI;
    public CanvasGroup canvasGroup;

    public void React()
    {
        // hasReacted is never reset, so every later call returns at once.
        if (hasReacted) return;
        hasReacted = true;

        if (someUI != null && canvasGroup != null)
        {
            canvasGroup.alpha = 0f;
            canvasGroup.gameObject.SetActive(true);

            // ちょっと大きめから小さくして見せてル感じ
            someUI.localScale = Vector3.one * 1.3f;
            canvasGroup.DOFade(1f, 0.5f);
            someUI.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        }

        Debug.Log(gameObject.name + " がエリアに入りました！演出開始よ〜🌈");
    }

    void Update()
    {
    }
}
