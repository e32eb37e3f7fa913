/*
 * Reflects the shared grass-house data on a capacity label and a pulsing scale. OnStart subscribes
 * to the save and withdraw events and replays the current data through the save handler, so stock
 * already present at load starts the pulse. A save starts the pulse only when stock is positive
 * and no pulse runs; a withdrawal that empties the stock stops it.
 */
using DG.Tweening;
using Mowing.DataTemplate;
using TMPro;
using UnityEngine;

public class GrassSaveUnit : BaseWorkUnit
{
    public Transform _parkPoint;

    [SerializeField] private float workRate = 0.1f;
    [SerializeField] private TextMeshPro _capcityLabel;
    [SerializeField] private Transform _untiRoot;

    private Tween _workTween;
    private System.Action<bool> _onWorkingStateChange;
    private bool _isWorking;

    protected override void OnAwake()
    {
    }

    protected override void OnStart()
    {
        GlobalEvent.onSaveGrassByUnit.Add(OnGrassSaveIn);
        GlobalEvent.onGetGrassByUnit.Add(OnGrassPutOut);
        OnGrassSaveIn(DataManager.Instance.GetGrassSaveUnitData());
    }

    private void WorkStateChanged()
    {
        _isWorking = true;
        _onWorkingStateChange?.Invoke(true);
        // Endless yoyo pulse; OnGrassPutOut rewinds it, which snaps the scale back, then kills it
        // (completing is ignored for infinite loops).
        _workTween = transform.DOScale(1.1f, 0.4f).SetEase(Ease.InOutFlash).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnGrassSaveIn(GrassHouseDataTemplate data)
    {
        RefreshUI(data.CapacityText);
        // Without this guard a second infinite pulse tween would stack on the first, and the
        // earlier handle would be lost.
        if (_isWorking)
            return;
        if (data.currentGrassAmount <= 0)
            return;
        WorkStateChanged();
    }

    private void OnGrassPutOut(GrassHouseDataTemplate data)
    {
        RefreshUI(data.CapacityText);
        if (data.currentGrassAmount <= 0)
        {
            _isWorking = false;
            _workTween.Rewind();
            _workTween.Kill();
        }
    }

    private void RefreshUI(string label)
    {
        _capcityLabel.text = label;
    }

    public void RegisterWorkingState(System.Action<bool> callback)
    {
        // Assignment replaces any earlier callback rather than adding to it.
        _onWorkingStateChange = callback;
    }

    protected override void OnTriggerEnterArea(Collider other)
    {
        GlobalEvent.setSaveGrassState.Emit(true);
    }

    protected override void OnTriggerExitArea(Collider other)
    {
        GlobalEvent.setSaveGrassState.Emit(false);
    }
}
