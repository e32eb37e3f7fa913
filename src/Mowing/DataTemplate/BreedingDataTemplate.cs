using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mowing.DataTemplate
{
    /// <summary>
    /// 繁殖所需数据集
    /// </summary>
    [Serializable]
    public class BreedingDataTemplate
    {
        /// <summary>
        /// Holds one entry per animal type, built in the constructor.
        /// </summary>
        public List<BreedingDataInfo> unitDataInfos;

        /// <summary>
        /// 获取繁殖所数据基类
        /// </summary>
        /// <param name="type">动物类型</param>
        /// <returns></returns>
        public BreedingDataInfo GetTargetByType(AnimalType type)
        {
            // Returns null when no entry has that animal type, for example a type added to
            // AnimalType but not listed below.
            return unitDataInfos.Find(temp => temp.animalType == type);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BreedingDataTemplate()
        {
            // Every entry starts locked, empty and at level 1. A new AnimalType member needs an
            // entry here as well.
            unitDataInfos = new List<BreedingDataInfo>()
            {
                new BreedingDataInfo(AnimalType.羊),
                new BreedingDataInfo(AnimalType.牛),
                new BreedingDataInfo(AnimalType.鹿),
                new BreedingDataInfo(AnimalType.鸡),
                new BreedingDataInfo(AnimalType.鸭),
                new BreedingDataInfo(AnimalType.鹅),
            };
        }
    }

    /// <summary>
    /// 繁殖所数据基类
    /// </summary>
    [Serializable]
    public class BreedingDataInfo
    {
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool isUnlock;
        /// <summary>
        /// 动物类型
        /// </summary>
        public AnimalType animalType;
        /// <summary>
        /// 动物数量
        /// </summary>
        public int animalCount;
        /// <summary>
        /// 草料数量
        /// </summary>
        public int grassAmount;
        /// <summary>
        /// 金币数量
        /// </summary>
        public int goldCoinAmount;
        /// <summary>
        /// 等级
        /// </summary>
        public int level = 1;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BreedingDataInfo() { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="type">动物类型</param>
        public BreedingDataInfo(AnimalType type)
        {
            animalType = type;
        }

        /// <summary>
        /// 售卖动物
        /// </summary>
        /// <returns></returns>
        public bool SellAnimal()
        {
            // Never goes below zero. It returns false when there is nothing to sell.
            if (animalCount > 0)
            {
                animalCount--;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 增加草料数量
        /// </summary>
        /// <param name="addVal">草料数量</param>
        /// <param name="currentCapacity">所属繁殖所容量（写死）</param>
        /// <returns>true：草料已经已满 false：还可增加草料</returns>
        public bool AddGrassAmount(int addVal, int currentCapacity = 1000)
        {
            // Returns true whenever the store ends full: clamped to currentCapacity, landing
            // exactly on it, or already full.
            if (grassAmount < currentCapacity)
            {
                if (grassAmount + addVal > currentCapacity)
                {
                    grassAmount = currentCapacity;
                    return true;
                }
                else
                    grassAmount += addVal;
            }
            return grassAmount >= currentCapacity;
        }

        /// <summary>
        /// 消耗草料
        /// </summary>
        /// <param name="amount">消耗量</param>
        /// <returns>实际消耗数量</returns>
        public int ConsumeGrass(int amount)
        {
            // Returns the amount actually taken. With 40 stored and 100 asked, it returns 40 and
            // leaves 0.
            int ret = amount;
            if (grassAmount >= amount)
                grassAmount -= amount;
            else
            {
                ret = grassAmount;
                grassAmount = 0;
            }
            return ret;
        }

        /// <summary>
        /// 获取当前草料容量
        /// </summary>
        /// <returns>当前草料容量</returns>
        public int GetGrassCapacity()
        {
            // Remaining room against the same fixed 1000 used as the default in AddGrassAmount.
            // With 300 stored, it returns 700.
            return 1000 - grassAmount;
        }
    }
}
