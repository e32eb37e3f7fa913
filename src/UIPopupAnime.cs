/*
 * Animates a prefab panel. Each enable fades the CanvasGroup in and grows the child "Panel", and
 * CloseView fades and shrinks it before deactivating the parent object.
 */
using DORLABEX.Util;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 预制体UI动画表现
/// </summary>
public class UIPopupAnime : MonoBehaviour
{
    private CanvasGroup _mainContainer;
    private Transform _mainPanel;
    private Transform _panelRoot;

    private void Awake()
    {
        _panelRoot = transform.parent;
        _mainContainer = transform.GetComponent<CanvasGroup>();
        _mainPanel = transform.Find("Panel");
    }

    private void OnEnable()
    {
        OpenAnime();
    }

    public void CloseView()
    {
        CloseAnime();
    }

    private void OpenAnime()
    {
        _mainContainer.DOFade(1, 0.4f).From(0).SetEase(Ease.Linear);

        _mainPanel.DOScale(1f, 0.4f).From(0.5f).SetEase(Ease.OutBack);
    }

    private void CloseAnime()
    {
        _mainContainer.DOFade(0, 0.3f).SetEase(Ease.Linear);

        var tweener = _mainPanel.DOScale(0.5f, 0.4f).SetEase(Ease.InBack);
        tweener.onComplete = delegate
        {
            // The parent is deactivated, not this object, so activating the parent again fires
            // OnEnable here and replays the opening.
            _panelRoot.gameObject.SetActive(false);
        };
    }
}
