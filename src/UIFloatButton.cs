/*
 * Shows a world-anchored purchase button with a cost label, greyed out when the player's coins
 * fall short. OnShowFloatButton stores the callback and cost, then checks affordability with
 * ConsumePlayerCoin's non-spending mode. A click checks again, runs the callback, spends the coins
 * and plays the exit animation. Every exit ends in ResetUI, which leaves the object inactive at
 * scale zero, so Show grows it from nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using DORLABEX.UI;
using DORLABEX.Util;

/// <summary>
/// 界面小显示
/// </summary>
public class UIFloatButton : UIFollow3D
{

    [SerializeField]
    private UIButtonProxy _button;
    [SerializeField]
    private TextMeshProUGUI _labelText;
    private int _currentCost = 888;             //消费数值
    private CanvasGroup _canvasGroup;
    private Action _buttonCallback;
    private Vector3 _originScale = Vector3.zero;

    public void Init()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _button.button.onClick.AddListener(OnFloatButtonClick);
        ResetUI();
    }

    /// <summary>
    /// 显示按钮
    /// </summary>
    public void OnShowFloatButton(Transform targetPos, int cost, Action callback)
    {
        var isFree = cost == 0;
        _labelText.text = isFree ? "免费" : $"花费{cost}";
        _buttonCallback = callback;
        _currentCost = cost;
        // A negative cost replaces the price text set just above with the level message.
        if(_currentCost < 0)
            _labelText.text = "等级不足";
        
        SetTarget(targetPos);
        Show();
        SetButtonState();
    }
    private void SetButtonState()
    {
        // The false argument makes this a check only; the click handler repeats it before
        // spending.
        var canAfford = MBSingleton<DataManager>.Instance.ConsumePlayerCoin(_currentCost,false);
        _canvasGroup.DOKill();
        _button.button.interactable = canAfford;
        // Half opacity marks a button the player cannot afford.
        _canvasGroup.alpha = canAfford ? 1:0.5f;
    }
    /// <summary>
    /// 强化升级按钮
    /// </summary>
    private void OnFloatButtonClick()
    {
        // The callback runs before the coins are consumed, and only when they still suffice.
        if (!MBSingleton<DataManager>.Instance.ConsumePlayerCoin(_currentCost, false)) return;
        _buttonCallback?.Invoke();
        MBSingleton<DataManager>.Instance.ConsumePlayerCoin(_currentCost);
        // Not clickable again while the exit plays; the next Show sets it anew.
        _button.button.interactable = false;
        Hide(false);
    }

	private void Show() {
		_canvasGroup.DOKill();
        // Completing a running hide instead of dropping it makes its ResetUI run now, before
        // SetActive below reactivates the object; in the reverse order the popup would end up
        // hidden.
        transform.DOKill(true);
        gameObject.SetActive(true);
        _canvasGroup.DOFade(1, 0.3f).From(0).SetEase(Ease.OutQuart);
        transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack);
    }

    public void Hide(bool isHide = true)
    {
        _canvasGroup.DOKill();
        transform.DOKill(true);
        _canvasGroup.DOFade(0, 0.4f).SetEase(Ease.OutQuart);
        // True shrinks to 0.5 with InBack; false, used after a purchase, swells to 1.5 instead.
        // Both end in ResetUI.
        if (isHide)
            transform.DOScale(0.5f, 0.3f).SetEase(Ease.InBack).onComplete = ResetUI;
        else
            transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutQuart).onComplete = ResetUI;
    }

    private void ResetUI()
    {
        _canvasGroup.alpha = 0;
        transform.localScale = _originScale;
        gameObject.SetActive(false);
    }
}
