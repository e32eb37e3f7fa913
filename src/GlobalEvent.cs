using DORLABEX.EventDispacher;
using Mowing.DataTemplate;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every signal is a process-wide static. Its type arguments fix the payload that all senders and
/// receivers must agree on.
/// </summary>
public static class GlobalEvent
{
    #region 玩家数据相关

    /// <summary>
    /// 玩家等级提升
    /// </summary>
    public static LazySignal<int> onPlayerLevelUp;
    /// <summary>
    /// 玩家获取草料
    /// </summary>
    public static LazySignal<int> onPlayerGetGrass;
    /// <summary>
    /// 玩家消耗草料
    /// </summary>
    public static LazySignal<int> onPlayerConsumeGrass;
    /// <summary>
    /// 玩家获取经验
    /// </summary>
    public static LazySignal<int> onPlayerGetExp;
    /// <summary>
    /// 玩家获取金币
    /// </summary>
    public static LazySignal<int> onPlayerGetCoin;
    /// <summary>
    /// 玩家消耗金币
    /// </summary>
    public static LazySignal<int> onPlayerConsumeCoin;
    #endregion

    #region 割草机相关

    /// <summary>
    /// 切换玩家开始割草机
    /// </summary>
    public static LazySignal<WeaponName> switchPlayerWeapon;
    /// <summary>
    /// 设置当前割草机工具开关状态
    /// </summary>
    public static LazySignal<bool> setCurrentWeaponActiveState;

    #endregion

    #region 玩家模型
    /// <summary>
    /// 动态换装
    /// </summary>
    public static LazySignal changePlayerSkin;
    #endregion


    #region 载具操作

    /// <summary>
    /// 切换操作车辆操作状态
    /// </summary>
    public static LazySignal<bool, Transform> onChangeControllerState;
    #endregion

    #region 草料获取逻辑

    /// <summary>
    /// 搭载玩家或载具的草料收集
    /// </summary>
    public static LazySignal onCollectCash;

    #endregion

    #region 植被再生
    /// <summary>
    /// 植被再生
    /// </summary>
    public static LazySignal onRebirthAllBar;
    #endregion

    #region 存储草料
    /// <summary>
    /// 设置是否存储草料
    /// </summary>
    public static LazySignal<bool> setSaveGrassState;
    #endregion

    #region 关卡相关
    /// <summary>
    /// 关卡激活状态
    /// </summary>
    public static LazySignal<int, bool> setLevelActiveState;
    /// <summary>
    /// 关卡完成
    /// </summary>
    public static LazySignal onLevelComplete;
    #endregion

    #region 输入响应
    /// <summary>
    /// 是否操作摇杆
    /// </summary>
    public static LazySignal<bool> onJoystickTouch;
    #endregion

    #region 切换状态
    /// <summary>
    /// 调试界面显隐状态切换
    /// </summary>
    public static LazySignal<bool> switchDebugPanelShowState;
    #endregion
    
    #region UI控制

    /// <summary>
    /// 切换装载工具栏状态
    /// </summary>
    public static LazySignal<bool> setCarTglActiveState;

    /// <summary>
    /// 更新区域完成进度条
    /// </summary>
    public static LazySignal<float, float, float> updateLoadingBar;
    #endregion

    #region 单元草料机数据存储
    /// <summary>
    /// 往单元草料机存储草料
    /// </summary>
    public static LazySignal<Mowing.DataTemplate.GrassHouseDataTemplate> onSaveGrassByUnit;
    /// <summary>
    /// 从单元草料机获取草料
    /// </summary>
    public static LazySignal<Mowing.DataTemplate.GrassHouseDataTemplate> onGetGrassByUnit;
    #endregion

    #region 单元草料机相关
    /// <summary>
    /// 调用移动草料车
    /// </summary>
    public static LazySignal<Transform, Func<Transform, bool>> callingGrassCar;
    /// <summary>
    /// 调用单元草料机动态机器人
    /// </summary>
    public static LazySignal<Transform> callingGrassRobot;
    /// <summary>
    /// 从草料车保存草料
    /// </summary>
    public static LazySignal<Transform,int> saveGrassStackToHouse;
    #endregion

    #region 游戏启动相关

    /// <summary>
    /// 设置繁殖所停车场位置
    /// 传递当前地图建筑物，繁殖所本身有标记点则跳过，未解锁或标记点为空时，寻找随机点停靠
    /// </summary>
    public static LazySignal<List<Transform>> setBreedingUnitParkingPoint;
    /// <summary>
    /// 添加动态的草料车卸载点
    /// </summary>
    public static LazySignal<Transform> addGrassCarUnloadPoint;

    #endregion

    #region 繁殖所相关逻辑

    /// <summary>
    /// 繁殖所新的动物解锁
    /// </summary>
    public static LazySignal<AnimalType, bool> onNewBreedingUnitUnlock;
    /// <summary>
    /// 繁殖所解锁
    /// </summary>
    public static LazySignal<BreedingUnit> onBreedingUnlock;
    /// <summary>
    /// 设置繁殖所附近出售点
    /// </summary>
    public static LazySignal<List<Transform>> setBreedingSellPoint;
    /// <summary>
    /// 动物产出
    /// </summary>
    public static LazySignal<AnimalType, int> onAnimalOutput;
    /// <summary>
    /// 出售动物
    /// </summary>
    public static LazySignal<AnimalType, int> onAnimalSell;
    /// <summary>
    /// 出售动物获取的金币相关
    /// </summary>
    public static LazySignal<AnimalType, int> onBreedingGoldCoinAdd;
    /// <summary>
    /// 收取出售获取的金币
    /// </summary>
    public static LazySignal<AnimalType> onBreedingGoldCoinCollect;
    #endregion
}
