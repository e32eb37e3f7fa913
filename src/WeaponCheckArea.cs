/*
 * Makes a trigger collider report tagged objects repeatedly: TurnOn starts a loop that disables
 * the collider for the interval and then enables it for a frame, so overlaps raise OnTriggerEnter
 * again and the callback fires. Init sets the tag and callback; TurnOff ends the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponCheckArea : MonoBehaviour
{
    [SerializeField] float _checkInterval = 0.2f;
    [SerializeField] Collider _checkCollider;
    string _targetTag = "Grass";
    System.Action HasTarget { set; get; }

    public void TurnOn()
    {
        StartCoroutine(CheckTarget());
    }

    public void TurnOff()
    {
        StopAllCoroutines();
    }


    IEnumerator CheckTarget()
    {
        var interval = new WaitForSeconds(_checkInterval);
        while (true)
        {
            _checkCollider.enabled = false;
            yield return interval;
            _checkCollider.enabled = true;
            yield return null;
        }
    }

    public void Init(string targetTag, System.Action callback)
    {
        _targetTag = targetTag;
        HasTarget = callback;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(_targetTag))
        {
            HasTarget?.Invoke();
        }
    }
    
}
