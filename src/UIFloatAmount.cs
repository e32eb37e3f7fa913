/*
 * Shows a "+N" popup over the player while grass is being cut, reading the shared
 * CuttingGrassTotal. Init starts polling it every 0.05 s, and each change resets a life timer that
 * Update advances. When the timer reaches _timeLife (2 s by default), ShowOff shrinks the popup
 * and zeroes the shared total, so the next burst counts from zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORLABEX;
using DORLABEX.Util;
using DG.Tweening;

/// <summary>
/// UI之砍掉数量提示
/// </summary>
public class UIFloatAmount : UIFollow3D {
	[SerializeField]
	private Image _iconImg;

	[SerializeField]
	private TextMeshProUGUI _amountLabel;

	[SerializeField]
	private float _timeLife = 2f;

	private Tween _currentTween = null;
	public int CurrentAmount { get; set; }
	public bool IsShowing { get; set; }
	public float ShowTime { get; set; }
	PlayerController _player;

	public void Init(bool isShow = true) {
		// Passing false deactivates the popup and starts no polling.
		if (!isShow) {
			gameObject.SetActive(false);
			return;
		}
		_player = FindObjectOfType<PlayerController>();
		ShowOff();
		InvokeRepeating("CheckRefresh",0,0.05f);
	}
	int _lastTotal;
	void CheckRefresh(){
		// A total of zero, as left by ShowOff, never triggers a refresh.
		if(GlobalParameters.CuttingGrassTotal > 0 && GlobalParameters.CuttingGrassTotal != _lastTotal){
			_lastTotal = GlobalParameters.CuttingGrassTotal;
			RefreshAmount();
		}
	}

	public void RefreshAmount() {
		if (!IsShowing) {
			ShowOn();
		}
		ShowTime = 0;
		_amountLabel.text = string.Format("+{0}", GlobalParameters.CuttingGrassTotal);
	}

	protected override void Update() {
		base.Update();
		if (IsShowing) {
			ShowTime += Time.deltaTime;
			if (ShowTime >= _timeLife) {
				ShowOff();
			}
		}
	}

	private void ShowOn() {
		KillTween();
		IsShowing = true;

		SetTarget(_player.transform);
		// Grows from scale 0 to 1 in 0.2 s; the target is set first so the popup appears at the
		// player.
		_currentTween = transform.DOScale(1f,0.2f).From(0f);
	}

	private void ShowOff() {
		KillTween();
		IsShowing = false;
		ShowTime = 0f;
		CurrentAmount = 0;
		GlobalParameters.CuttingGrassTotal = 0;
		_currentTween = transform.DOScale(0f,0.4f).SetEase(Ease.InBack);
		_currentTween.onComplete = () =>
		{
			// Following stops only after the 0.4 s shrink, so the popup stays on the player while
			// it closes.
			followTransform = null;
		};
	}

	private void KillTween() {
		_currentTween?.Kill();
	}
}
