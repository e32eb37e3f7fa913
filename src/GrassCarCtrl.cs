/*
 * Runs a NavMesh cart that carries grass from the storage house to each unlocked breeding unit.
 * The status moves from Wait to ToLoad, Loading, ToUnload and Unloading, then either on to the
 * next unit, back to loading, or home to Wait. MoveToTarget sets _isMoving. Update then waits for
 * arrival, clears the flag and dispatches once by status, starting LoadingStateIE or
 * UnloadingStateIE or resetting the angle at home. Loading shows one stack child per chunk drawn
 * from DataManager, and unloading hides them from the top down. Events from the storage house,
 * breeding unlocks and DataManager's recycle hook restart or drain the cart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Mowing.UIPanel;
using UnityEngine;
using UnityEngine.Serialization;
using Sequence = DG.Tweening.Sequence;

public class GrassCarCtrl : MonoBehaviour
{
    public enum WorkingStatus
    {
        Wait,
        ToLoad,
        Loading,
        ToUnload,
        Unloading,
    }

    public Transform stackRoot;
    [SerializeField] private UnityEngine.AI.NavMeshAgent _selfAgent;

    private WorkingStatus _currentStatus;

    /// <summary>
    /// This is the index of the top visible stack child. Loading raises it and unloading lowers it;
    /// it can drop to -1, which both coroutines clamp back to 0.
    /// </summary>
    private int _stackProgress;

    /// <summary>
    /// Grass on board. It grows when each jump animation completes, not when DataManager hands the
    /// grass out, and shrinks by each deposit.
    /// </summary>
    private int _grassAmount;
    private Func<Transform, bool> _currentAction;

    public float loadingSpeed = 0.3f;
    public float waitTime = 2f;
    public float rotateTime = 2f;

    public List<Transform> unloadPoints = new List<Transform>();

    private Coroutine _loadingIE;

    private Vector3 _originPos;
    private int _stackAmount;
    /// <summary>
    /// Arrival gate for Update. It is cleared on the first arrival, so each leg dispatches once.
    /// </summary>
    private bool _isMoving;
    private int _grassCapacity;
    /// <summary>
    /// One slot per child under stackRoot. Loading divides the car's capacity evenly across these
    /// slots.
    /// </summary>
    private int StackCapacity => _stackTrans.Length;
    /// <summary>
    /// Which entry of unloadPoints the current trip is serving. Units are visited in list order.
    /// </summary>
    private int _currentUnloadIndex;

    private Transform[] _stackTrans;

    private GrassSaveHouseUnit _grassSaveHouse;

    private BreedingUnitManager _breedingManager;

    //归位动画组件
    private Tween _rotateTween;

    private void Awake()
    {
        _originPos = transform.position;
        _currentStatus = WorkingStatus.Wait;
        // Only the array size is set here; Start fills it. Both coroutines index it and need Start
        // to have run.
        _stackTrans = new Transform[stackRoot.childCount];
        _grassSaveHouse = FindObjectOfType<GrassSaveHouseUnit>();
        _breedingManager = FindObjectOfType<BreedingUnitManager>();
        // The capacity is read once. Later changes to the grass car data are not picked up by this
        // instance.
        _grassCapacity = DataManager.Instance.GetGrassCarData().grassCapacity;
        GlobalEvent.addGrassCarUnloadPoint.Add(AddUnloadTarget);
        GlobalEvent.onBreedingUnlock.Add(OnNewBreedingUnlock);
        DataManager.recycleAction.Add(RecycleGrass);
    }

    private void Start()
    {
        _grassSaveHouse.RegisterWorkingState(OnWorkingStateChange);
        // Passes this instance's unloadPoints list to the listeners of
        // setBreedingUnitParkingPoint.
        GlobalEvent.setBreedingUnitParkingPoint.Emit(unloadPoints);
        for (int i = 0; i < stackRoot.childCount; i++)
        {
            _stackTrans[i] = stackRoot.GetChild(i);
            _stackTrans[i].gameObject.SetActive(false);
        }

        // The cart only sets out at start if storage already holds grass; otherwise it waits for
        // an event.
        if (DataManager.Instance.GetGrassSaveUnitData().currentGrassAmount <= 0)
        {
            return;
        }

        ToLoadGrass();
    }

    private void AddUnloadTarget(Transform target)
    {
        // A duplicate point is only logged, so a unit is never visited twice per trip.
        if (!unloadPoints.Contains(target))
        {
            unloadPoints.Add(target);
        }
        else
        {
            "当前已有卸货地点".CLog(Color.yellow);
        }
    }

    private void OnWorkingStateChange(bool state)
    {
        // Only a switch to true restarts the cart, and only while it sits in Wait. A busy cart
        // carries on with its cycle.
        if (!state)
        {
            return;
        }

        if (_currentStatus != WorkingStatus.Wait)
        {
            return;
        }

        ToLoadGrass();
    }

    private void OnNewBreedingUnlock(BreedingUnit breedingUnit)
    {
        // A busy car keeps its run; the new unit's unload point is served on the next trip.
        if (DataManager.Instance.GetGrassSaveUnitData().currentGrassAmount <= 0 || _currentStatus != WorkingStatus.Wait)
        {
            return;
        }

        ToLoadGrass();
    }

    private void ToLoadGrass()
    {
        // With no unload point, the status stays as it is and the cart does not move.
        if (unloadPoints.Count == 0)
        {
            return;
        }

        // Stops a pending return-home rotation so it does not turn the cart while it drives off.
        _rotateTween.Kill();
        _currentStatus = WorkingStatus.ToLoad;
        MoveToTarget(_grassSaveHouse.parkingSpotRoot.position);
    }

    private void ToUnloadGrass()
    {
        _currentStatus = WorkingStatus.ToUnload;
        MoveToTarget(unloadPoints[_currentUnloadIndex].position);
    }

    private void ToWaitCall()
    {
        _currentStatus = WorkingStatus.Wait;
        MoveToTarget(_originPos);
    }

    private void MoveToTarget(Vector3 targetPos)
    {
        _isMoving = true;
        _selfAgent.SetDestination(targetPos);
    }

    private void ResetCarAngle()
    {
        _rotateTween = transform.DOLocalRotate(Vector3.zero, rotateTime);
    }

    private void Update()
    {
        if (!_isMoving)
        {
            return;
        }

        if (!_selfAgent.IsArriveDestination())
        {
            return;
        }

        _isMoving = false;
        //到达目的地
        "移动到目的地".CLog();
        // Loading, Unloading and Wait are set without a move that ends in their own work. Loading
        // and Unloading fall to default, and Wait only straightens the cart.
        switch (_currentStatus)
        {
            default:
                return;
            case WorkingStatus.Wait:
                ResetCarAngle();
                break;
            case WorkingStatus.ToLoad:
                StartCoroutine(LoadingStateIE());
                break;
            case WorkingStatus.ToUnload:
                StartCoroutine(UnloadingStateIE());
                break;
        }
    }

    /// <summary>
    /// Polls storage every 0.1 s. If storage is empty but the cart still carries grass, it goes to
    /// unload instead. Otherwise it gives up and returns home once waitTime has passed; with 2 s,
    /// that is about 20 polls.
    /// </summary>
    private IEnumerator LoadingStateIE()
    {
        int getAmount = 0;
        float waitedTime = 0;
        WaitForSeconds detectInterval = new WaitForSeconds(0.1f);
        while (true)
        {
            if (DataManager.Instance.GetGrassSaveUnitData().currentGrassAmount > 0)
            {
                break;
            }

            if (_grassAmount > 0)
            {
                ToUnloadGrass();
                yield break;
            }

            yield return detectInterval;
            waitedTime += 0.1f;
            if (waitedTime >= waitTime)
            {
                ToWaitCall();
                "库存不足中断装载".CLog();
                yield break;
            }
        }

        "开始装载".CLog();
        _currentStatus = WorkingStatus.Loading;
        WaitForSeconds waitGetGrass = new WaitForSeconds(loadingSpeed);
        // Integer division gives the chunk size per stack. For example, 100 capacity over 6 stacks
        // is 16 per stack, and the remainder is never loaded.
        int singleAmount = _grassCapacity / StackCapacity;
        getAmount = 0;
        if (_stackProgress < 0)
        {
            _stackProgress = 0;
            (_stackProgress + "当前进度小于0，装草保护生效").CLog();
        }

        // Resumes above the top stack still shown from an earlier trip, so filled stacks are not
        // reloaded.
        for (int i = _stackTrans[_stackProgress].gameObject.activeSelf ? _stackProgress + 1 : _stackProgress; i < StackCapacity; i++)
        {
            // The returned amount is what storage actually gave. A zero skips showing this stack
            // but still waits loadingSpeed.
            getAmount = DataManager.Instance.GetGrassByUnit(singleAmount);
            Vector3 targetHeadStackTransPos = _stackTrans[i].position;
            if (getAmount > 0)
            {
                //播放弹射动画
                Transform currentStack = _stackTrans[i];
                // The value is copied so each jump callback adds its own chunk, not a later one.
                int stackAmount = getAmount;
                var headStack = _grassSaveHouse.GetHeadGrassStack();
                // Each stack starts at the house's head stack and jumps 5 units high to its slot
                // in 0.6 s.
                currentStack.position = headStack.position;
                currentStack.gameObject.SetActive(true);
                _stackProgress = i;
                currentStack.DOJump(targetHeadStackTransPos, 5f, 1, 0.6f).onComplete = delegate
                {
                    _grassAmount += stackAmount;
                    UIFloatingPanel.showGetCoinFloatingUI.Emit(currentStack, stackAmount, false);
                };

                // Loading stops early once storage cannot supply another unit, leaving the upper
                // slots empty.
                if (!DataManager.Instance.CheckCanConsumeGrassByUnit())
                {
                    break;
                }
            }

            yield return waitGetGrass;
        }

        // Each jump adds to _grassAmount 0.6 s after it starts. This pause comes before unloading
        // reads that total.
        yield return new WaitForSeconds(waitTime);

        _grassSaveHouse.RefreshGrassStack();
        ToUnloadGrass();
    }

    private IEnumerator UnloadingStateIE()
    {
        var breedingUnit = unloadPoints[_currentUnloadIndex].GetComponentInParent<BreedingUnit>();
        Transform targetSavePoint = breedingUnit.m_grassPoint;
        Transform targetStackTemp = breedingUnit.m_grassStack;
        //动态判断存储次数

        float unitCapcity = breedingUnit.GetUnitGrassCapacity();
        if (unitCapcity > _grassCapacity)
        {
            unitCapcity = _grassCapacity;
        }

        // Counts deposits from the per-stack chunk. For example, a unit of 60 with a cart of 100
        // over 5 stacks gives 60/20 = 3 deposits of 20. Carrying 30 cuts that to ceil(30/20) = 2.
        int saveTime = Mathf.CeilToInt(unitCapcity / (_grassCapacity / StackCapacity));

        //计算单次存储量
        int singleDeposit = Mathf.CeilToInt(unitCapcity / saveTime);
        //计算存储次数
        int maxSaveTime = Mathf.CeilToInt(_grassAmount / (singleDeposit * 1.0f));
        if (saveTime > maxSaveTime)
        {
            saveTime = maxSaveTime;
        }

        _currentStatus = WorkingStatus.Unloading;

        // This wait is just longer than the 0.6 s jump, so the next deposit starts after the
        // previous one lands.
        WaitForSeconds waitSave = new WaitForSeconds(0.61f);
        for (int i = 0; i < saveTime; i++)
        {
            if (_stackProgress < 0)
            {
                _stackProgress = 0;
                (_stackProgress + "当前进度小于0，卸草保护生效").CLog();
            }

            // One shared stack object does the jump from the cart's top slot to the unit's grass
            // point. The cart's slot is hidden at the same time.
            targetStackTemp.position = _stackTrans[_stackProgress].position;
            targetStackTemp.gameObject.SetActive(true);
            //播放弹射动画
            targetStackTemp.DOJump(targetSavePoint.position, 5f, 1, 0.6f);
            _stackTrans[_stackProgress].gameObject.SetActive(false);
            _stackProgress--;
            yield return waitSave;
            //最后一次卸货时可能不足
            if (singleDeposit > _grassAmount)
            {
                _stackProgress = 0;
                _stackTrans[_stackProgress].gameObject.SetActive(false);
                singleDeposit = _grassAmount;
            }

            //播放存储草料动画
            UIFloatingPanel.showGetCoinFloatingUI.Emit(targetSavePoint, singleDeposit, false);
            _grassAmount -= singleDeposit;
            breedingUnit.AddUnitGrassAmount(singleDeposit);
            // Stops at a full unit. The leftover grass stays on the cart for the next unit.
            if (breedingUnit.GrassIsFull)
            {
                break;
            }
        }

        targetStackTemp.gameObject.SetActive(false);
        //等待卸货
        yield return new WaitForSeconds(waitTime * 0.5f);
        // An empty cart or exhausted stacks send it back to load, starting again from the first
        // unit.
        if (_stackProgress < 0 || _grassAmount <= 0)
        {
            _stackProgress = 0;
            _currentUnloadIndex = 0;
            ToLoadGrass();
            yield break;
        }

        // After the last unit in the list, the cart reloads and starts over from the first unit.
        if (_currentUnloadIndex >= unloadPoints.Count-1)
        {
            _currentUnloadIndex = 0;
            ToLoadGrass();
            yield break;
        }

        _currentUnloadIndex++;
        ToUnloadGrass();
    }

    private void RecycleGrass()
    {
        // When DataManager's recycle action runs, the grass carried by the cart is added back to
        // storage.
        DataManager.Instance.AddGrassSaveUnitAmount(_grassAmount, false);
        ("回收运草车草料" + _grassAmount).CLog();
    }
}
