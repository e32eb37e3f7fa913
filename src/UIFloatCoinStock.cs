/*
 * Shows the stored gold of one breeding entry above its target and keeps the number current. Init
 * subscribes to the coin-added and coin-collected events. Each of these refreshes the label only
 * when its animal type matches the entry last passed to OnShowCoinStock. Hide swells and fades the
 * panel, then ResetUI deactivates it at scale zero.
 */
using DG.Tweening;
using DORLABEX;
using DORLABEX.UI;
using DORLABEX.Util;
using Mowing.DataTemplate;
using Mowing.UIPanel;
using TMPro;
using UnityEngine;

/// <summary>
/// 游戏币堆栈信息
/// </summary>
public class UIFloatCoinStock : UIFollow3D
{
    [SerializeField]
    private TextMeshProUGUI _labelText;
    private CanvasGroup _canvasGroup;
    private Vector3 _originScale = Vector3.zero;

    /// <summary>
    /// Re-read on each refresh, so the label shows whatever goldCoinAmount holds when the event
    /// arrives.
    /// </summary>
    private BreedingDataInfo _currentBreedingData;
	
	public void Init() {
		_canvasGroup = GetComponent<CanvasGroup>();
		GlobalEvent.onBreedingGoldCoinAdd.Add(UpdateStock);
		GlobalEvent.onBreedingGoldCoinCollect.Add(OnBreedingCoinCollect);
		ResetUI();
    }

    public void OnShowCoinStock(Transform targetPos, BreedingDataInfo data)
    {
        _currentBreedingData = data;
        // The label is filled before showing, so the previous entry's value does not flash.
        RefreshUI();
        SetTarget(targetPos);
        Show();  
    }

    private void UpdateStock(AnimalType animalType,int addVal)
    {
        // Events before the first OnShowCoinStock find no data and are skipped.
        if(animalType == _currentBreedingData?.animalType)
            RefreshUI();
    }

    private void OnBreedingCoinCollect(AnimalType animalType)
    {
        if(animalType == _currentBreedingData?.animalType)
            RefreshUI();
    }

    private void RefreshUI()
    {
        // Zero or a negative amount shows the empty text instead of a number.
        _labelText.text = _currentBreedingData.goldCoinAmount > 0 ? _currentBreedingData.goldCoinAmount.ToString() : "空";
    }

    private void Show()
    {
        gameObject.SetActive(true);
        _canvasGroup.DOFade(1, 0.3f).From(0).SetEase(Ease.OutQuart);
        transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack); 
    }

    public void Hide(bool isHide = true)
    {
        _canvasGroup.DOFade(0, 0.4f).SetEase(Ease.OutQuart);
        // The scale finishes at 0.3 s, before the 0.4 s fade, and its ResetUI sets alpha to 0
        // directly.
        transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutQuart).onComplete = ResetUI;
    }

    private void ResetUI()
    {
        _canvasGroup.alpha = 0;
        transform.localScale = _originScale;
        gameObject.SetActive(false);
    }
}
