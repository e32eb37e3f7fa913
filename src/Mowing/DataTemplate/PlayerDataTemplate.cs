using DORLABEX.Util;
using System.Runtime.Serialization;
using UnityEngine;
using System;

namespace Mowing.DataTemplate
{
    /// <summary>
    /// 玩家数据
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class PlayerDataTemplate
    {
        /// <summary>
        /// 当前经验
        /// </summary>
        [DataMember]
        public int playerExp { get; set; } = 0;
        /// <summary>
        /// 当前等级
        /// </summary>
        [DataMember]
        public int playerLevel { get; set; } = 1;
        /// <summary>
        /// 当前现金
        /// </summary>
        [DataMember]
        public int goldCoin { get; set; } = 0;
        /// <summary>
        /// 当前草料总量
        /// </summary>
        [DataMember]
        public int grassAmount { get; set; } = 0;
        /// <summary>
        /// 草料总容量
        /// </summary>
        [DataMember]
        public int grassCapacity { get; set; } = 5000;
    }
}
