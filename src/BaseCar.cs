/*
 * Slides the object by forward in local space over 10 seconds, restarting from the start position
 * endlessly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using Sequence = DG.Tweening.Sequence;

public class BaseCar : MonoBehaviour
{
    public Vector3 forward;
    public Ease ease = Ease.Linear;
    
    private void Start()
    {
        transform.DOLocalMove(forward, 10).SetRelative(true).SetLoops(-1).SetEase(ease);
    }
}
