/*
 * A grass-stack mesh inside a basket rises in proportion to the player's stored grass amount,
 * which is polled every 0.05 seconds. While the save-grass event is on, that amount is drained
 * into a save unit. The drain coroutine moves 5% (rounded up) per frame until nothing is left or
 * the data manager refuses the transfer.
 */
using System.Collections;
using Mowing.DataTemplate;
using UnityEngine;

public class GrassBasket : MonoBehaviour
{
    [SerializeField]
    private Transform _grassStack;
    
    [SerializeField]
    private int capacity;

    [SerializeField, Header("进度值移动范围 x 最小值，y 最大值")]
    private Vector2 _progressRange;

    [SerializeField]
    private Vector3 _originPos;

    private PlayerDataTemplate _playerData;
    
    public int CurrentProgress { get; set; }
    
    private void Start()
    {
        _playerData = MBSingleton<DataManager>.Instance.PlayerData;
        GlobalEvent.setSaveGrassState.Add(SaveGrass);
        Init();
        InvokeRepeating(nameof(CheckUpdate), 0,0.05f);
    }

    private void Init()
    {
        SetProgress(_progressRange.x);
    }

    private void SaveGrass(bool state)
    {
        if (state)
        {
            StartCoroutine(StartSaveGrass());    
        }
        else
        {
            StopAllCoroutines();
        }        
    }

    IEnumerator StartSaveGrass()
    {
        // 割草机 CHEAT 存钱按钮快速破底，暂时处理。
        while (_playerData.grassAmount > 0)
        {
            // Example: an amount of 95 moves ceil(4.75) = 5, and an amount of 10 moves 1; rounding
            // up means at least 1 moves per frame while any grass remains.
            var grassAmount = Mathf.CeilToInt(_playerData.grassAmount * 0.05f);
            if (!MBSingleton<DataManager>.Instance.AddGrassSaveUnitAmount(grassAmount,true))
            {
                break;
            }
            yield return null; 
        }

        // The amount is clamped to zero in case the last transfer took it below zero.
        if (_playerData.grassAmount < 0)
        {
            _playerData.grassAmount = 0;
        }
    }
    
    private void CheckUpdate()
    {
        // A zero amount is skipped, so the stack keeps its last height when the grass runs out.
        if(_playerData.grassAmount > 0 && _playerData.grassAmount != CurrentProgress)
        {
            CurrentProgress = _playerData.grassAmount;
            OnUpdateStackProgress();
        }
    }
    
    private void OnUpdateStackProgress()
    {
        // Height equals the maximum y divided by capacity, times the amount: with y 2, capacity
        // 100 and amount 50, the stack sits at 1. The result is not clamped above capacity.
        var progress = _progressRange.y / capacity * (_playerData.grassAmount);
        SetProgress(progress);
    }

    private void SetProgress(float progress)
    {
        _grassStack.transform.localPosition = new Vector3(_originPos.x, progress, _originPos.z);
    }

    /// <summary>
    /// Resets the tracked progress and puts the stack at height zero, not at _progressRange.x.
    /// </summary>
    private void OnUpdateTotalCount(int count)
    {
        CurrentProgress = 0;
        SetProgress(0);
    }
}
