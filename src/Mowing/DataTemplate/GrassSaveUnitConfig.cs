/*
 * Holds the grass store's data: a ScriptableObject config fetches a GrassHouseDataTemplate from
 * the DataManager singleton on first read, and the template tracks stored amount, level and
 * capacity with add, subtract, clamped set and stack-progress helpers. Only the three properties
 * marked DataMember take part in data-contract serialization; IsFull and CapacityText are computed
 * on each read.
 */
using DORLABEX.Util;
using System.Runtime.Serialization;
using UnityEngine;

namespace Mowing.DataTemplate
{
    [CreateAssetMenu(fileName = "GrassSaveUnitConfig", menuName = "GameConfig/GrassSaveUnitConfig")]
    public class GrassSaveUnitConfig : ScriptableObject
    {
        GrassHouseDataTemplate _data;
        public GrassHouseDataTemplate data
        {
            get
            {
                if (_data == null)
                {
                    // Fetched once and cached; later reads skip DataManager unless _data becomes
                    // null again.
                    _data = MBSingleton<DataManager>.Instance.GetGrassSaveUnitData();
                }
                return _data;
            }
        }
    }

    /// <summary>
    /// 草料机数据
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class GrassHouseDataTemplate
    {
        /// <summary>
        /// 当前草料机草料数量
        /// </summary>
        [DataMember]
        public int currentGrassAmount { get; set; }
        /// <summary>
        /// 草料机等级
        /// </summary>
        [DataMember]
        public int level { get; set; } = 1;
        /// <summary>
        /// 草料机总容量
        /// </summary>
        [DataMember]
        public int grassCapacity { get; set; } = 5000;
        /// <summary>
        /// 是否已装满
        /// </summary>
        public bool IsFull => currentGrassAmount >= grassCapacity;
        /// <summary>
        /// Adds with no capacity check and returns true in every case, so the amount can pass
        /// grassCapacity; only SetAmount clamps.
        /// </summary>
        public bool AddAmount(int addVal)
        {
            currentGrassAmount += addVal;
            return true;
        }
        public bool MinusAmount(int minusVal)
        {
            currentGrassAmount -= minusVal;
            // A negative result is logged in red, reset to zero and reported as false; for example
            // 30 minus 50 leaves 0.
            if (currentGrassAmount < 0)
            {
                ("当前草料机草料数量小于0" + currentGrassAmount).CLog(Color.red);
                currentGrassAmount = 0;
                return false;
            }
            return true;
        }
        public void SetAmount(int amount)
        {
            currentGrassAmount = amount;
            if (currentGrassAmount > grassCapacity)
            {
                currentGrassAmount = grassCapacity;
            }
            else if (currentGrassAmount < 0)
            {
                currentGrassAmount = 0;
            }
        }
        /// <summary>
        /// 获取单个堆叠进度
        /// </summary>
        /// <param name="stackCapacity"></param>
        /// <returns></returns>
        public int GetStackProgress(int stackCapacity)
        {
            // Scales the stored amount onto a stack of stackCapacity items, rounding up: 10 / 5000
            // * 2600 = 5.2 becomes 6.
            return Mathf.CeilToInt((float)stackCapacity / grassCapacity * currentGrassAmount);
        }

        public string CapacityText => "{0}/{1}".FormatEx(currentGrassAmount, grassCapacity);
    }
}
