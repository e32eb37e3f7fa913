/*
 * Plays a coin-burst effect. The Show coroutine starts ten coin icons, one per frame; each
 * scatters to a random point near the popup, pauses, flies to the main panel's coin counter and
 * hides itself. Icons are cloned from a template and reused once inactive, so later bursts reuse
 * earlier clones. The callback runs after a wait long enough for the last coin's sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System;
using DG.Tweening;
using DORLABEX.Util;
using Mowing.DataTemplate;
using Mowing.UIPanel;
using UnityEngine;
using UnityEngine.UI;

public class UIFloatFlyCoin : UIFollow3D
{
    [SerializeField]
    private Image _icon;
    private CanvasGroup _canvasGroup;
    private Vector3 _originPosition = Vector3.zero;
    private int _flyCount = 10;
    private float _boomTime = 0.6f;
    private float _stayTime = 0.6f;
    private float _collectTime = 1.0f;
    private Vector3 _moveRange = new Vector3(260,260,0);//X Y
    private readonly List<Image> _iconPool = new List<Image>();

    public void Init()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        // The template stays hidden and is never pooled; only its clones are flown.
        _icon.gameObject.SetActive(false);
        ResetUI();
    }

    public void OnShowFlyCoin(Transform targetPos, Action callback)
    {
        gameObject.SetActive(true);
        SetTarget(targetPos);
        StartCoroutine(Show(callback));
    }

    private IEnumerator Show(Action callBack)
    {
        for (var i = 0; i < _flyCount; i++)
        {
            var flyIcon = GetIconByPool();
            if (flyIcon == null)
            {
                // The pool grows only when every clone is still in flight, for example ten new
                // clones on the first burst.
                flyIcon = Instantiate(_icon,transform);
                _iconPool.Add(flyIcon);
            }
            // _originPosition is zero, so each coin starts at the popup centre.
            flyIcon.transform.localPosition = _originPosition;
            flyIcon.gameObject.SetActive(true);
            var sequencen = DOTween.Sequence();
            // Offsets fall within ±260 on each axis, in the popup's local space.
            var randomX = UnityEngine.Random.Range(_moveRange.x * -1,_moveRange.x);
            var randomY = UnityEngine.Random.Range(_moveRange.y * -1,_moveRange.y);
            sequencen.Append(flyIcon.transform.DOLocalMove(new Vector3(randomX,randomY,0),_boomTime).SetEase(Ease.OutBack));
            // Scales from 0.5 to 1 over 0.4 s while the 0.6 s burst move plays.
            sequencen.Join(flyIcon.transform.DOScale(1f,0.4f).From(0.5f).SetEase(Ease.OutBack));
            sequencen.AppendInterval(_stayTime);
            // Uses a world-space move because the coin counter sits under a different parent.
            sequencen.Append(flyIcon.transform.DOMove(UIMainPanel.UIRoot_Coin.transform.position,_collectTime).SetEase(Ease.OutQuart));
            sequencen.AppendCallback(() =>
            {
                // Deactivation makes the icon free again for GetIconByPool.
                flyIcon.gameObject.SetActive(false);
            });
            yield return null;
        }
        // 0.6 + 0.6 + 1.0 = 2.2 s, counted from the last coin's start, so the callback fires as
        // that coin arrives.
        yield return new WaitForSeconds(_boomTime + _stayTime + _collectTime);
        callBack?.Invoke();
    }

    private Image GetIconByPool()
    {
        for (var i = 0; i < _iconPool.Count; i++)
        {
            if (!_iconPool[i].gameObject.activeSelf)
                return _iconPool[i];
        }

        return null;
    }

    public void Hide(bool isHide = true)
    {
        // Deactivating the object stops a running Show coroutine, so a burst hidden early never
        // calls its callback.
        ResetUI();
    }

    private void ResetUI()
    {
        gameObject.SetActive(false);
    }
}
