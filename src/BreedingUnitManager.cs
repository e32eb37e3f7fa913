/*
 * Keeps the scene's breeding units, set in the inspector, and answers three global events about
 * them. The two point events hand in a caller's list, which is cleared and then refilled with the
 * sell or parking points of only the units that are unlocked at that moment. The unlock event
 * pushes a changed state down to every unit of the given animal type. The index getters give other
 * code direct access to a unit and its grass points, and an index outside the list throws.
 */
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.EventDispacher;

public class BreedingUnitManager : MonoBehaviour
{
    [SerializeField]
    private List<BreedingUnit> _breedingUnitList = new List<BreedingUnit>();

    void Awake()
    {
        //监听获取再售点位列表
        GlobalEvent.setBreedingSellPoint.Add(SetBreedingSellPoint, 1000);
        GlobalEvent.setBreedingUnitParkingPoint.Add(SetBreedingParkingPoint, 1000);
        GlobalEvent.onNewBreedingUnitUnlock.Add(SetBreedingUnitUnlockByType, 1000);
    }

    /// <summary>
    /// 设置对应类型养殖单位的解锁状态
    /// </summary>
    /// <param name="animalType"></param>
    /// <param name="unlock"></param>
    private void SetBreedingUnitUnlockByType(AnimalType animalType, bool unlock)
    {
        // The loop does not stop at the first match, so every unit with this animal type gets the
        // same state.
        for (int i = 0; i < _breedingUnitList.Count; i++)
        {
            if (_breedingUnitList[i].m_animalType == animalType)
            {
                _breedingUnitList[i].SetUnlock(unlock, false);
            }
        }
    }

    void SetBreedingSellPoint(List<Transform> pointList)
    {
        // The list is emptied first, so a reused list never keeps points from units that have
        // since been locked.
        pointList.Clear();
        for (int i = 0; i < _breedingUnitList.Count; i++)
        {
            if (_breedingUnitList[i]._isUnlock)
            {
                pointList.Add(_breedingUnitList[i].m_sellPoint);
            }
        }
    }

    void SetBreedingParkingPoint(List<Transform> pointList)
    {
        pointList.Clear();
        for (int i = 0; i < _breedingUnitList.Count; i++)
        {
            if (_breedingUnitList[i]._isUnlock)
            {
                pointList.Add(_breedingUnitList[i].m_parkingPoint);
            }
        }
    }

    public BreedingUnit GetBreedingUnitByIndex(int index)
    {
        return _breedingUnitList[index];
    }

    public Transform GetSaveGrassPointByIndex(int unitIndex)
    {
        return _breedingUnitList[unitIndex].m_grassPoint;
    }

    public Transform GetGrassStackTempByIndex(int unitIndex)
    {
        return _breedingUnitList[unitIndex].m_grassStack;
    }

}
