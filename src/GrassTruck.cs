/*
 * Runs a NavMesh truck that shuttles grass from the storage house parking spot to a fixed list of
 * unload points. It uses the same loading and splitting logic as the tween robot, but arrival is
 * detected in Update rather than by tween callbacks. MoveToTarget sets a destination and stores
 * CheckWorkState as a one-shot arrival action. On arrival, CheckWorkState loads when empty, or
 * drops one equal share and heads to the next point or back to the parking spot. Finding no grass
 * sends the truck home with _isWorking cleared, so Update ignores that arrival. The storage
 * house's working-state event restarts it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GrassTruck : MonoBehaviour
{
    [SerializeField] private int _maxCapacity = 500;
    [SerializeField] private TMPro.TextMeshPro _capacityLabel;
    [SerializeField] private UnityEngine.AI.NavMeshAgent _selfAgent;
    [SerializeField] private List<Transform> _unloadPointList;

    /// <summary>
    /// Per-point share, filled by LoadGrass and indexed by _currentTargetIndex.
    /// </summary>
    private List<int> unloadAmount = new List<int>();

    private int currentAmount = 0;
    private Vector3 _originPos;
    private bool _isWorking;

    private int _currentTargetIndex;
    private int _currentTargetCount;
    private GrassSaveHouseUnit _grassSaveHouse;

    private void Awake()
    {
        _originPos = transform.position;
        _grassSaveHouse = FindObjectOfType<GrassSaveHouseUnit>();
    }

    private void Start()
    {
        _grassSaveHouse.RegisterWorkingState(OnWorkingStateChange);
        if (DataManager.Instance.GetGrassSaveUnitData().currentGrassAmount > 0)
        {
            ToLoadGrass();
        }

        RefreshUI();
    }

    private void Update()
    {
        if (!_isWorking)
        {
            return;
        }

        // On arrival the step stored by MoveToTarget runs once; it may store the next one.
        if (!_selfAgent.IsArriveDestination())
        {
            return;
        }
        // The action is cleared before it runs, because it calls MoveToTarget, which stores a
        // fresh CheckWorkState. Clearing it afterwards would erase that next step.
        var arrive = _arriveComplete;
        _arriveComplete = null;
        arrive?.Invoke();
    }

    private void OnWorkingStateChange(bool state)
    {
        if (!state)
        {
            return;
        }

        // A truck already on a cycle ignores the event, so it never gets two overlapping cycles.
        if (_isWorking)
        {
            return;
        }

        ToLoadGrass();
    }

    private void RefreshUI()
    {
        _capacityLabel.text = $"{currentAmount}/{_maxCapacity}";
    }

    private void ToLoadGrass()
    {
        _isWorking = true;
        MoveToTarget(_grassSaveHouse.parkingSpotRoot.position);
    }


    private void CheckWorkState()
    {
        if (!_isWorking)
        {
            return;
        }

        // Arriving at the parking spot empty is what triggers loading.
        if (currentAmount <= 0)
        {
            LoadGrass();
            return;
        }

        currentAmount -= unloadAmount[_currentTargetIndex];
        _currentTargetIndex++;
        if (_currentTargetIndex >= _currentTargetCount)
        {
            // Integer shares can leave a remainder, so the load is zeroed after the last point
            // instead of relying on the subtractions.
            currentAmount = 0;
            _currentTargetIndex = 0;
            MoveToTarget(_grassSaveHouse.parkingSpotRoot.position);
        }
        else
        {
            MoveToTarget(_unloadPointList[_currentTargetIndex].position);
        }

        RefreshUI();
    }

    private void LoadGrass()
    {
        int getAmount = DataManager.Instance.GetGrassByUnit(_maxCapacity);
        if (getAmount <= 0)
        {
            // Work stops before the move home, so Update skips arrival handling and the truck
            // rests until the next event.
            _isWorking = false;
            _currentTargetIndex = 0;
            currentAmount = 0;
            unloadAmount.Clear();
            MoveToTarget(_originPos);
            return;
        }

        currentAmount += getAmount;
        _currentTargetCount = _unloadPointList.Count;
        unloadAmount.Clear();
        for (int i = 0; i < _currentTargetCount; i++)
        {
            // Equal integer shares, for example 500 over 2 points gives 250 each.
            unloadAmount.Add(currentAmount / _unloadPointList.Count);
        }

        _currentTargetIndex = 0;

        MoveToTarget(_unloadPointList[_currentTargetIndex].position);

        RefreshUI();
    }

    private Vector3 _currentTargetMove;
    private System.Action _arriveComplete;

    private void MoveToTarget(Vector3 targetPos)
    {
        _selfAgent.SetDestination(targetPos);
        // Only one arrival action is held at a time, so each new destination replaces the previous
        // one.
        _arriveComplete = CheckWorkState;
    }
}
