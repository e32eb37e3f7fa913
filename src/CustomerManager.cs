/*
 * Spawns customers at a fixed point every five seconds while any animal is held, and sends each
 * one to the known sell points and then the exit. At Start the sell point list is filled by
 * emitting setBreedingSellPoint with it, and it grows when a breeding unit is unlocked. Spawning
 * runs as a coroutine guarded by _isCreating. It starts at Start or on any animal output, ends by
 * itself when the animal count reaches zero, and the next output starts it again. Customers that
 * have been deactivated are reused from a pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.EventDispacher;
using TMPro;

public class CustomerManager : MonoBehaviour
{
    private List<Transform> _sellPointList = new List<Transform>();

    private List<BaseCustomer> _customerPool = new List<BaseCustomer>();

    [SerializeField]
    private BaseCustomer _customerTemp;

    [SerializeField]
    private Transform _createParent;

    [SerializeField]
    private Transform _createPoint;

    [SerializeField]
    private Transform _exitPoint;

    private float _createInterval = 5;

    private bool _isCreating = false;
    private Coroutine _createIE;

    void Awake()
    {
        GlobalEvent.onAnimalOutput.Add(OnAnimalOutputs, 1000);
        GlobalEvent.onBreedingUnlock.Add(OnBreedingUnlock, 1000);
    }

    void Start()
    {
        GlobalEvent.setBreedingSellPoint.Emit(_sellPointList);
        // The template exists only as a source for Instantiate, so it is hidden and is never put
        // in the pool list.
        _customerTemp.gameObject.SetActive(false);
        // An animal output before Start may already have started the spawning.
        if (!_isCreating && DataManager.Instance.GetAllCurrentAnimalCount() > 0)
        {
            StartWork();
        }
    }

    void OnAnimalOutputs(AnimalType animalType, int count)
    {
        if (!_isCreating)
        {
            StartWork();
        }
    }

    void OnBreedingUnlock(BreedingUnit breedingUnit)
    {
        // This check keeps the same sell point from being added twice when one unit is unlocked
        // again.
        if (!_sellPointList.Contains(breedingUnit.m_sellPoint))
        {
            _sellPointList.Add(breedingUnit.m_sellPoint);
        }
    }

    /// <summary>
    /// 启动自动生成
    /// </summary>
    void StartWork()
    {
        _isCreating = true;
        _createIE = StartCoroutine(StartCreate());
    }

    void CreateCustomer()
    {
        BaseCustomer customer = GetCustomerByPool();

        //如果对象池里没有，则创建实例
        if (customer == null)
        {
            customer = Instantiate(_customerTemp, _createPoint.position, _createPoint.rotation, _createParent);
            _customerPool.Add(customer);
        }
        customer.transform.position = _createPoint.position;
        //激活客户，赋值对应参数
        customer.Active(_sellPointList, _exitPoint.position);
    }
    /// <summary>
    /// Returns the first inactive pooled customer, or null when every pooled one is still active.
    /// </summary>
    BaseCustomer GetCustomerByPool()
    {
        for (int i = 0; i < _customerPool.Count; i++)
        {
            if (!_customerPool[i].gameObject.activeSelf)
            {
                return _customerPool[i];
            }
        }
        return null;
    }

    IEnumerator StartCreate()
    {
        WaitForSeconds interval = new WaitForSeconds(_createInterval);
        // The count is checked before each spawn, so the first customer appears at once. The loop
        // ends within one interval after the last animal is gone.
        while (DataManager.Instance.GetAllCurrentAnimalCount() > 0)
        {
            CreateCustomer();
            yield return interval;
        }
        _isCreating = false;
    }


    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(_createPoint.position, 0.5f);
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(_exitPoint.position, 0.5f);
    }
}
