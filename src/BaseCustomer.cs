/*
 * Runs one shopper visit. Active shows one random skin, then sends the agent to a random buy
 * point. On arrival, Buy credits a sale for that pen's animal type through DataManager and heads
 * to the exit point. Arriving there deactivates the object and leaves it in Wait, ready for
 * another Active call. Update does nothing while waiting or thinking. In the two moving states it
 * acts only when the agent reports arrival. The buy point list must not be empty, or indexing it
 * throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

public class BaseCustomer : MonoBehaviour
{
    private static readonly int Idle = Animator.StringToHash("Idle");
    private static readonly int Run = Animator.StringToHash("Run");
    private static readonly int Walk = Animator.StringToHash("Walk");

    private enum CustomerStatus
    {
        Wait,
        MoveToBuy,
        Think,
        MoveToExit,
    }

    [SerializeField] private Animator _selfAnimator;
    [SerializeField] private NavMeshAgent _selfAgent;
    [SerializeField] private GameObject[] _skins;

    private float _thinkTime = 2f;

    private int _buyIndex;

    private CustomerStatus _customerStatus;

    private List<Transform> _buyPointList = new List<Transform>();

    private Vector3 _exitPoint;

    private void Update()
    {
        // Wait and Think have no destination, so the arrival check is skipped for them.
        if (_customerStatus == CustomerStatus.Wait || _customerStatus == CustomerStatus.Think)
        {
            return;
        }

        if (!_selfAgent.IsArriveDestination())
        {
            return;
        }

        switch (_customerStatus)
        {
            case CustomerStatus.MoveToBuy:
                Buy();
                break;
            case CustomerStatus.MoveToExit:
                Over();
                break;
        }
    }

    public void Active(List<Transform> buyPoint, Vector3 exitPoint)
    {
        // The caller's list is stored as given, and later buy point picks read from it.
        _buyPointList = buyPoint;
        _exitPoint = exitPoint;
        // The skin is picked before the object is activated, so it never shows with the previous
        // visit's skin.
        SetRandomSkin();
        gameObject.SetActive(true);
        MoveToSellPoint();
    }

    private void SetRandomSkin()
    {
        // The integer Random.Range excludes its upper bound, so exactly one skin ends up active.
        // An empty array shows none.
        int targetIndex = UnityEngine.Random.Range(0, _skins.Length);
        for (int i = 0; i < _skins.Length; i++)
        {
            if (i == targetIndex)
            {
                _skins[i].gameObject.SetActive(true);
            }
            else
            {
                _skins[i].gameObject.SetActive(false);
            }
        }
    }

    private void MoveToSellPoint()
    {
        _customerStatus = CustomerStatus.MoveToBuy;
        // Only the walk trigger is fired; the exit leg keeps that animation.
        _selfAnimator.SetTrigger(Walk);
        RandomToMove();
    }

    private void RandomToMove()
    {
        // Buy finds the pen from the sell point chosen here.
        _buyIndex = UnityEngine.Random.Range(0, _buyPointList.Count);
        _selfAgent.SetDestination(_buyPointList[_buyIndex].position);
    }

    private void Buy()
    {
        // The pen is found by searching the buy point's parents for a BreedingUnit, and its
        // m_animalType is sold.
        DataManager.Instance.BuyAnimalByCustomer(_buyPointList[_buyIndex].GetComponentInParent<BreedingUnit>().m_animalType);
        
        //向超市出口移动

        Exit();
    }

    private void Exit()
    {
        _customerStatus = CustomerStatus.MoveToExit;
        _selfAgent.SetDestination(_exitPoint);
    }

    private void Over()
    {
        // Resetting to Wait stops Update from acting while the object is hidden, so Active can
        // reuse it.
        _customerStatus = CustomerStatus.Wait;
        gameObject.SetActive(false);
    }
}
