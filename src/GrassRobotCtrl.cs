/*
 * Runs a tween-driven robot that shuttles grass from the GrassSaveUnit park point to a fixed list
 * of unload points. Each DOMove finishes by calling CheckWorkState, which picks the next leg.
 * Arriving empty triggers LoadGrass. Otherwise one share is dropped and the robot moves on to the
 * next point, or back to the park point after the last one. LoadGrass takes up to _maxCapacity
 * from DataManager and splits it equally across the points. With nothing to take, it sends the
 * robot home and stops work. The storage working-state event restarts it, and the label shows
 * carried amount over capacity.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Sequence = DG.Tweening.Sequence;

public class GrassRobotCtrl : MonoBehaviour
{
    [SerializeField] private int _maxCapacity = 500;
    [SerializeField] private TextMeshPro _capacityLabel;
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
    /// <summary>
    /// This is passed as the tween duration in seconds, so every leg takes this long whatever its
    /// length.
    /// </summary>
    [SerializeField] private float _moveSpeed = 5f;

    private GrassSaveUnit _grassSaveUnit;

    private void Awake()
    {
        _originPos = transform.position;
        _grassSaveUnit = FindObjectOfType<GrassSaveUnit>();
    }

    private void Start()
    {
        _grassSaveUnit.RegisterWorkingState(OnWorkingStateChange);
        if (DataManager.Instance.GetGrassSaveUnitData().currentGrassAmount > 0)
        {
            ToLoadGrass();
        }

        RefreshUI();
    }

    private void OnWorkingStateChange(bool state)
    {
        if (!state)
        {
            return;
        }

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
        // Kills a homeward tween so a restart does not run two moves at once.
        _moveTween.Kill();
        MoveToTarget(_grassSaveUnit._parkPoint.position);
    }


    private Vector3 _currentTargetMove;

    private void CheckWorkState()
    {
        if (!_isWorking)
        {
            return;
        }

        // Arriving at the park point with an empty load is what triggers loading.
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
            // rather than relying on the subtractions.
            currentAmount = 0;
            _currentTargetIndex = 0;
            MoveToTarget(_grassSaveUnit._parkPoint.position);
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
            // The robot stops working before the final move. CheckWorkState then ignores the
            // homeward tween's completion.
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
            // Equal integer shares, for example 500 over 3 points gives 166 each.
            unloadAmount.Add(currentAmount / _unloadPointList.Count);
        }

        _currentTargetIndex = 0;

        MoveToTarget(_unloadPointList[_currentTargetIndex].position);

        RefreshUI();
    }

    private Tween _moveTween;

    private void MoveToTarget(Vector3 targetPos)
    {
        // The target is flattened to the robot's current height, so it moves only on the ground
        // plane.
        targetPos.y = transform.position.y;
        _currentTargetMove = targetPos;
        _moveTween = transform.DOMove(_currentTargetMove, _moveSpeed).SetEase(Ease.InOutQuad);
        // Chaining onComplete keeps exactly one pending decision per leg.
        _moveTween.onComplete = CheckWorkState;
    }
}
