/*
 * A pickup reports its index to a callback when a weapon touches it, and it can be reparented and
 * tweened to its new parent's origin. Init must run first so that the index and both callbacks are
 * set.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class BaseVeggie : MonoBehaviour
{
    public int Index { get; set; }

    private Action<int> _callback;
    
    private Action _checkAction;

    public void Init(int index,Action<int> action, Action checkAction)
    {
        Index = index;
        _callback = action;
        _checkAction = checkAction;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Weapon"))
        {
            _callback?.Invoke(Index);
        }
    }
    
    /// <summary>
    /// With isComplete false, the move eases out with overshoot over 0.6 s and then calls the check
    /// action. With true, it eases in over 0.4 s, also resets the local rotation, and calls
    /// nothing.
    /// </summary>
    public void MoveTo(Transform target, bool isComplete = false)
    {
        this.transform.SetParent(target);
        
        if (!isComplete)
        {
            transform.DOLocalMove(Vector3.zero, 0.6f).SetEase(Ease.OutBack).onComplete = _checkAction.Invoke;
            return;
        }

        transform.DOLocalMove(Vector3.zero, 0.4f).SetEase(Ease.InBack);
        transform.DOLocalRotate(Vector3.zero, 0.4f, RotateMode.Fast);
    }
}
