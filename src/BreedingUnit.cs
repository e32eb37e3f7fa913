/*
 * Runs one animal-breeding pen for a single AnimalType, whose grass, animal count, coins and
 * unlock flag live in a data record fetched from DataManager at awake. Delivered grass starts a
 * coroutine that eats grass in fixed ticks and spawns an animal every few seconds. It stops when
 * grass runs out or the pen holds its animal capacity, and a global sell event removes an animal
 * and restarts it. A floating label colours the grass stock by fill ratio. Player triggers show an
 * unlock button while locked and collect stored coins once unlocked, and a touch on an unlocked
 * pen opens its upgrade panel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Mowing.DataTemplate;
using Mowing.UIPanel;
using TMPro;
using UnityEngine;

public class BreedingUnit : BaseWorkUnit
{
    public AnimalType m_animalType;
    public Transform m_parkingPoint;
    public Transform m_sellPoint;
    public Transform m_grassPoint;
    public Transform m_animalPoint;
    public Transform m_jumpEndPoint;
    public Transform m_grassStack;
    public Transform m_brooderRoot;
    public ParticleSystem m_workingFx;
    public TextMeshPro m_grassCapacityLabel;
    public BaseAnimal m_animalTemp;
    public BoxCollider m_lockStateCollider;
    public SphereCollider m_unlockStateCollider;
    public TextMeshPro m_animalFullLabel;

    [SerializeField] private Transform _unitRoot;
    private List<BaseAnimal> _allAnimals = new List<BaseAnimal>();
    private List<BaseAnimal> _animalsPool = new List<BaseAnimal>();

    /// <summary>
    /// Tuning defaults: each tick of _consumeRate seconds requests _consumeAmount grass, and an
    /// animal is made whenever the accumulated seconds reach _createNeedTime; with 20, 2 and 4 that
    /// is 40 grass per animal.
    /// </summary>
    private int _consumeAmount = 20;
    private int _consumeRate = 2;
    private int _grassCapacity = 1000;
    private int _animalCapacity = 10;
    private int _singleCreateCount = 1;
    private float _createNeedTime = 4;

    private int _unlockCost = 999;
    private int index;
    public bool _isUnlock;
    private bool _isWorking = false;
    private GrassCapacityLabelState _progressState = GrassCapacityLabelState.Null;
    private Coroutine _workingIE;
    private Tween _workingTween;
    private Tween _progressTween;
    private BreedingDataInfo _breedingData;

    public bool GrassIsFull => _breedingData.grassAmount >= _grassCapacity;

    protected override void OnAwake()
    {
        index = (int)m_animalType;
        _breedingData = DataManager.Instance.GetBreedingDataInfoByType(m_animalType);
        _unlockCost = DataManager.Instance.GetBreedingUnlockCostByType(m_animalType);
        _isUnlock = _breedingData.isUnlock;
    }

    protected override void OnStart()
    {
        GlobalEvent.onAnimalSell.Add(OnAnimalSell);
        m_grassStack.gameObject.SetActive(false);
        m_animalFullLabel.gameObject.SetActive(false);
        // Init mode applies visuals and colliders only; the unload-point and unlock events fire on
        // a later, non-init unlock.
        SetUnlock(_breedingData.isUnlock, true);
        if (_isUnlock && _breedingData.animalCount < (_animalCapacity) && _breedingData.grassAmount > 0)
        {
            StartWork();
        }
        RefreshInfo();
        if (!_isUnlock)
            return;
        InitAnimal();
    }

    public void SetUnlock(bool unlock, bool isInit = false)
    {
        _unitRoot.gameObject.SetActive(unlock);
        m_lockStateCollider.enabled = !unlock;
        m_unlockStateCollider.enabled = unlock;
        _isUnlock = unlock;
        if (_isUnlock)
        {
            _inArea = false;
            UIFloatingPanel.showCoinStockFloatUI.Emit(transform, _breedingData);
            if (isInit)
                return ;
            GlobalEvent.addGrassCarUnloadPoint.Emit(m_parkingPoint);
            GlobalEvent.onBreedingUnlock.Emit(this);
        }
    }

    public int GetUnitGrassCapacity()
    {
        return _breedingData.GetGrassCapacity();
    }

    public void AddUnitGrassAmount(int addVal = 1)
    {
        // Stops the endless flashing tween that RefreshInfo starts when stock hits zero, since the
        // colour branches below do not stop it themselves.
        _progressTween.Kill();
        _breedingData.AddGrassAmount(addVal, _grassCapacity);
        RefreshInfo();
        if (_breedingData.animalCount < _animalCapacity)
        {
            StartWork();
        }
    }

    private void StartWork()
    {
        // The flag keeps a single WorkingIE running; WorkingIE clears it when it exits.
        if (_isWorking)
            return;
        _isWorking = true;
        m_workingFx.Play();
        _workingIE = StartCoroutine(WorkingIE());
    }

    private void RefreshInfo()
    {
        m_grassCapacityLabel.text = string.Format("{0}/{1}", _breedingData.grassAmount, _grassCapacity);
        // Multiplying by 1f makes the division floating-point; with 300 of 1000 the ratio is 0.3,
        // which lands in the yellow band.
        float ratio = 1f * _breedingData.grassAmount / _grassCapacity;
        // _progressState is checked in each band so a colour is set once on entering that band,
        // not on every refresh.
        if (ratio >= 0.5f && _progressState != GrassCapacityLabelState.Full)
        {
            m_grassCapacityLabel.color = Color.green;
            _progressState = GrassCapacityLabelState.Full;
        }
        else if (ratio < 0.5f && ratio >= 0.2f && _progressState != GrassCapacityLabelState.Half)
        {
            m_grassCapacityLabel.color = Color.yellow;
            _progressState = GrassCapacityLabelState.Half;
        }
        else if (ratio > 0 && ratio < 0.2f && _progressState != GrassCapacityLabelState.Low)
        {
            m_grassCapacityLabel.color = Color.red;
            _progressState = GrassCapacityLabelState.Low;
        }
        else if (ratio <= 0 )
        {
            _progressTween = m_grassCapacityLabel.DOColor(Color.red, 0.8f).From(Color.white, true, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutFlash);

            _progressState = GrassCapacityLabelState.Null;
            m_grassCapacityLabel.text = "没草了！";
        }
    }

    private void InitAnimal()
    {
        int initCount = _breedingData.animalCount;
        // Recreates the saved number of animals at load, placed straight at the landing point
        // without the jump used for new births.
        for (int i = 0; i < initCount; ++i)
        {
            var newAnimal = GetAnimalByPool();
            if (newAnimal == null)
            {
                newAnimal = Instantiate(m_animalTemp, _unitRoot);
                _animalsPool.Add(newAnimal);
            }
            newAnimal.gameObject.SetActive(true);
            newAnimal.transform.position = m_jumpEndPoint.position;
            newAnimal.Active();
            if (!_allAnimals.Contains(newAnimal))
                _allAnimals.Add(newAnimal);
        }
    }

    private BaseAnimal GetAnimalByPool()
    {
        for (int i = 0; i < _animalsPool.Count; i++)
        {
            if (!_animalsPool[i].gameObject.activeSelf)
                return _animalsPool[i];
        }

        return null;
    }

    private void OnAnimalSell(AnimalType animalType, int sellCount)
    {
        if (animalType == m_animalType)
        {
            // Each matching event removes one animal, the first in the list, whatever sellCount
            // is; StartWork then relaunches the coroutine if none is running.
            var sellAnimal = _allAnimals[0];
            _allAnimals.Remove(sellAnimal);
            sellAnimal.Disable();
            StartWork();
        }
    }

    private void CreateAnimal()
    {
        var newAnimal = GetAnimalByPool();
        if (newAnimal == null)
        {
            newAnimal = Instantiate(m_animalTemp, _unitRoot);
            _animalsPool.Add(newAnimal);
        }

        newAnimal.gameObject.SetActive(true);
        newAnimal.transform.position = m_animalPoint.position;
        // The new animal starts at m_animalPoint, spins once and jumps to m_jumpEndPoint over one
        // second; Active runs only on landing.
        newAnimal.transform.DORotate(new Vector3(360, 0, 0), 0.6f, RotateMode.FastBeyond360);
        newAnimal.transform.DOJump(m_jumpEndPoint.position, 4, 1, 1).onComplete = () =>
        {
            newAnimal.Active();
        };
        if (!_allAnimals.Contains(newAnimal))
            _allAnimals.Add(newAnimal);
        // The count rises at spawn time, before the jump ends, so the capacity check in WorkingIE
        // sees the animal at once.
        _breedingData.animalCount++;
        GlobalEvent.onAnimalOutput.Emit(m_animalType, _breedingData.animalCount);
    }

    private IEnumerator WorkingIE()
    {
        int createTime = 0;
        WaitForSeconds consumeRate = new WaitForSeconds(_consumeRate);
        int singleConsume = 0;
        m_animalFullLabel.gameObject.SetActive(false);
        while (_breedingData.grassAmount > 0)
        {
            // ConsumeGrass returns the amount actually taken, kept to end the loop when a tick
            // takes nothing.
            singleConsume = _breedingData.ConsumeGrass(_consumeAmount);
            RefreshInfo();
            yield return consumeRate;
            createTime += _consumeRate;
            // Tracing the defaults: after the first 2-second wait createTime is 2 and 2 % 4 is 2,
            // so nothing spawns; after the second it is 4, an animal spawns and the count resets.
            if (createTime % _createNeedTime == 0)
            {
                createTime = 0;
                CreateAnimal();
            }

            // Reaching capacity shows the full label and ends the loop; the next run of WorkingIE
            // hides the label again.
            if (_breedingData.animalCount >= _animalCapacity)
            {
                m_animalFullLabel.gameObject.SetActive(true);
                break;
            }
            if (singleConsume <= 0)
                break;
        }
        _isWorking = false;
        m_workingFx.Stop();
    }

    private void UnlockCurrentUnit()
    {
        DataManager.Instance.SetBreedingUnlockByType(m_animalType, true);
    }

    // 收集当前饲养区金币至玩家总金币
    private void CollectCoin()
    {
        // The amount is read before CollectBreedingGoldCoinByType runs and is credited to the
        // player in the callback handed to the fly-coin UI.
        int coin = _breedingData.goldCoinAmount;
        UIFloatingPanel.showFlyCoinFloatUI.Emit(transform, delegate 
        {
            DataManager.Instance.AddPlayerCurrentCoin(coin);
        });
        DataManager.Instance.CollectBreedingGoldCoinByType(m_animalType);
        ExtentionFun.CLog("收集金币", null);
    }

    private void ShowUnlockBtn()
    {
        var cost = _unlockCost;
        if (!DataManager.Instance.CheckBreedingCanUnlockByType(_breedingData))
        {
            // -1 is passed to the unlock button in place of the price when DataManager reports the
            // pen cannot be unlocked yet.
            cost = -1;
            ExtentionFun.CLog("不可解锁", null);
        }
        UIFloatingPanel.showUnlockButtonUI.Emit(transform, cost, UnlockCurrentUnit);
    }

    // 点击打开饲养区主界面
    protected override void TouchUpToDo()
    {
        base.TouchUpToDo();
        if (_isUnlock)
        {
            var uiPanel = GameManager.OpenView<UIUpgradefuhuaqiPanel>(DORLABEX.UI.UIDirector.UILevelRoot.Common);
            uiPanel.InitView(m_animalType);
        }
    }

    protected override void OnTriggerEnterArea(Collider other)
    {
        // While locked, entering shows the unlock button and leaving dismisses it; coins are
        // collected only once unlocked.
        if (!_isUnlock)
        {
            ShowUnlockBtn();
            return;
        }
        if (_breedingData.goldCoinAmount > 0)
        {
            CollectCoin();
        }
    }

    protected override void OnTriggerExitArea(Collider other)
    {
        if (!_isUnlock)
        {
            UIFloatingPanel.forceQuitFloatUI.Emit(FloatingUIType.FloatButton);
        }
    }

    protected override void OnDrawGizmosCustom()
    {
        base.OnDrawGizmosCustom();
        Gizmos.DrawSphere(m_sellPoint.position, 0.5f);
        Gizmos.DrawSphere(m_parkingPoint.position, 0.5f);
        Gizmos.DrawSphere(m_grassPoint.position, 0.5f);
    }
}
