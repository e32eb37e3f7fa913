/*
 * Turns the shared grass-house stock into a row of visible stack slots and animates deposits into
 * it. Slots are the children of _grassStackRoot, all hidden at start; stackAmount is the index of
 * the topmost shown slot, and RefreshGrassStack moves it toward the slot that the data's progress
 * maps to. A deposit event flies a grass object onto that top slot, then records the amount,
 * refreshes the slots, plays feedback and checks for an upgrade effect. Entering or leaving the
 * trigger area scales the mesh and broadcasts the save state.
 */
using DG.Tweening;
using Mowing.DataTemplate;
using Mowing.UIPanel;
using TMPro;
using UnityEngine;

public class GrassSaveHouseUnit : BaseWorkUnit
{
    public int upgradeTime = 5;
    public Vector3 punchPower;
    public bool flick;
    public Color flickColor = Color.white;
    public Transform parkingSpotRoot;

    [SerializeField] private Transform _meshRoot;
    [SerializeField] private Transform _grassStackRoot;
    [SerializeField] private ParticleSystem _upgradeFx;
    [SerializeField] private ParticleSystem[] _stackGroupFx;
    [SerializeField] private TextMeshPro _capacityLabel;

    private float _grassCapacity = 666;
    private int _currentLevel = 1;
    private Transform[] _grassStackTrans;
    public int stackAmount;
    private MeshRenderer _currentStack;
    private GrassHouseDataTemplate _grassHouseData;
    /// <summary>
    /// Equals the number of slot children; valid only after OnStart fills _grassStackTrans.
    /// </summary>
    public int GrassStackCapacity => _grassStackTrans.Length;
    public int GrassAmount => _grassHouseData.currentGrassAmount;

    public System.Action<bool> onWorkingStateChange;
    private bool _isWorking;

    protected override void OnAwake()
    {
        _grassHouseData = DataManager.Instance.GetGrassSaveUnitData();
        _grassCapacity = _grassHouseData.grassCapacity;
    }

    protected override void OnStart()
    {
        GlobalEvent.saveGrassStackToHouse.Add(SaveGrass);
        _grassStackTrans = new Transform[_grassStackRoot.childCount];
        for (int i = 0; i < _grassStackTrans.Length; i++)
        {
            _grassStackTrans[i] = _grassStackRoot.GetChild(i);
            _grassStackTrans[i].gameObject.SetActive(false);
        }
        InitGrassStack();
    }

    private void InitGrassStack()
    {
        RefreshGrassStack();
    }

    public void RegisterWorkingState(System.Action<bool> callback)
    {
        onWorkingStateChange += callback;
    }

    public Transform GetHeadGrassStack()
    {
        // Refreshes first so the returned slot matches the current stock rather than an outdated
        // stackAmount.
        RefreshGrassStack();
        return _grassStackTrans[stackAmount];
    }

    private void WorkStateChanged()
    {
        onWorkingStateChange?.Invoke(true);
        if (_isWorking)
            return;
        _isWorking = true;
    }

    private void RefreshUI()
    {
        _capacityLabel.text = _grassHouseData.currentGrassAmount.ToString();
    }

    public void RefreshGrassStack()
    {
        int currentProgress = 0;
        if (!_grassHouseData.IsFull)
        {
            currentProgress = _grassHouseData.GetStackProgress(GrassStackCapacity);
            // Progress is clamped to the last slot index; with 10 slots a progress of 12 becomes
            // 9.
            if (currentProgress >= GrassStackCapacity)
            {
                currentProgress = GrassStackCapacity - 1;
            }
            // Shrinking hides slots from stackAmount down to just above the new progress; going
            // from 5 to 1 hides 5, 4, 3 and 2, leaving 0 and 1 shown.
            if (currentProgress < stackAmount)
            {
                for (int i = stackAmount; i > currentProgress; i--)
                {
                    _grassStackTrans[i].gameObject.SetActive(false);
                }
                stackAmount = currentProgress;
            }
            else if (currentProgress > stackAmount)
            {
                SetActiveTrue();
            }
            // Slot 0 is never hidden by the loop above, so an empty stock hides it here and clears
            // _isWorking.
            if (_grassHouseData.currentGrassAmount <= 0)
            {
                _grassStackTrans[0].gameObject.SetActive(false);
                _isWorking = false;
            }
        }
        else
        {
            // A full house shows every slot up to the last; this branch never shrinks the stack.
            currentProgress = GrassStackCapacity - 1;
            if (currentProgress > stackAmount)
            {
                SetActiveTrue();
            }
        }
        RefreshUI();
        void SetActiveTrue()
        {
            // Starts at the current top slot, so growing from 2 to 5 turns on slots 2 through 5.
            for (int i = stackAmount; i <= currentProgress; i++)
            {
                _grassStackTrans[i].gameObject.SetActive(true);
            }
            stackAmount = currentProgress;
        }
    }

    private void SaveGrass(Transform grassTrans, int saveVal)
    {
        WorkStateChanged();
        Vector3 originPos = grassTrans.position;
        // The target slot is read when the jump starts; stackAmount can differ by the time the
        // callback runs.
        grassTrans.DOJump(_grassStackTrans[stackAmount].position, 5, 1, 0.6f).onComplete = () =>
        {
            DataManager.Instance.AddGrassSaveUnitAmount(saveVal);
            grassTrans.gameObject.SetActive(false);
            // The grass object is hidden and returned to its start point, so the same object can
            // be reused for the next deposit.
            grassTrans.position = originPos;
            // Top slot before this deposit, compared below to tell whether the stack grew.
            var lastStack = stackAmount;
            RefreshGrassStack();

            if (flick)
            {
                // Renderer.material gives this renderer its own material instance, so the flash
                // tints only the new top slot.
                _currentStack = _grassStackTrans[stackAmount].GetComponentInChildren<MeshRenderer>();
                Sequence seq = DOTween.Sequence();
                seq.Append(_currentStack.material.DOColor(flickColor, 0.2f));
                seq.Append(_currentStack.material.DOColor(Color.black, 0.2f));
                seq.Play();
            }
            UIFloatingPanel.showGetCoinFloatingUI.Emit(_grassStackTrans[stackAmount], saveVal);
            _meshRoot.DOPunchScale(punchPower, 0.3f, 2, 1f).onComplete = () =>
            {
                _meshRoot.DOScale(1f, 0.1f);
            };
            if (_grassHouseData.IsFull)
            {
                stackAmount = GrassStackCapacity - 1;
                Debug.Log("草垛堆放超出计算上限");
            }
            // Only a save that raises the stack to a new slot can upgrade.
            if (stackAmount > lastStack)
                CheckUpgrade();
        };
    }

    private void CheckUpgrade()
    {
        // Slot indices divisible by upgradeTime trigger the upgrade effect when a save reaches
        // them; with 5 that is slots 5, 10 and so on.
        if (stackAmount % upgradeTime == 0)
        {
            _currentLevel++;
            _upgradeFx.Play();
            _meshRoot.DOPunchScale(punchPower * 1.2f, 0.3f, 2, 1f).onComplete = () =>
            {
                _meshRoot.DOScale(1f, 0.2f);
            };
        }
    }

    protected override void OnDrawGizmosCustom()
    {
        base.OnDrawGizmosCustom();
        Gizmos.DrawSphere(parkingSpotRoot.position, 0.5f);
    }

    protected override void OnTriggerEnterArea(Collider other)
    {
        _meshRoot.DOScale(1.05f, 0.3f).SetEase(Ease.OutBack);
        GlobalEvent.setSaveGrassState.Emit(true);
    }

    protected override void OnTriggerExitArea(Collider other)
    {
        _meshRoot.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        GlobalEvent.setSaveGrassState.Emit(false);
    }
}
