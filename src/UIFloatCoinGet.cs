/*
 * Plays a one-shot "+N" gain popup above a target, with either a coin or a grass icon. Show fades
 * in and grows the popup to full size, and its completion starts Hide. Hide waits _duration, then
 * fades and swells to 1.5 before ResetUI deactivates it. With the defaults the popup lasts 0.4 +
 * 0.5 + 0.3 = 1.2 s.
 */
using DG.Tweening;
using DORLABEX;
using DORLABEX.Util;
using TMPro;
using UnityEngine;

public class UIFloatCoinGet : UIFollow3D
{
    [SerializeField]
    private float _duration = 0.5f;
    public TextMeshProUGUI _labelText;
    [SerializeField]
    private GameObject _coinIcon;
    [SerializeField]
    private GameObject _grassIcon;
    private CanvasGroup _canvasGroup;
    private Vector3 _originScale = Vector3.zero;
    public void Init(bool isShow = true)
    {
        if (!isShow)
        {
            gameObject.SetActive(false);
            return;
        }
        _canvasGroup = GetComponent<CanvasGroup>();
        ResetUI();
    }

    public void OnShowCoinGet(Transform targetPos, int getCount, bool isCoin = true)
    {
        // Exactly one icon is active: the coin when isCoin is true, the grass otherwise.
        _coinIcon.SetActive(isCoin);
        _grassIcon.SetActive(!isCoin);
        _labelText.text = $"+{getCount}";
        SetTarget(targetPos);
        Show();
    }
    private void Show()
    {
        gameObject.SetActive(true);
        _canvasGroup.DOFade(1, 0.3f).From(0).SetEase(Ease.OutQuart);
        transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack).onComplete = Hide;
    }

    private void Hide()
    {
        // The delay keeps the full-size popup readable for _duration before it leaves.
        _canvasGroup.DOFade(0, 0.3f).SetEase(Ease.OutQuart).SetDelay(_duration);
        transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutQuart).SetDelay(_duration).onComplete = ResetUI;
    }

    private void ResetUI()
    {
        _canvasGroup.alpha = 0;
        transform.localScale = _originScale;
        gameObject.SetActive(false);
    }
}
