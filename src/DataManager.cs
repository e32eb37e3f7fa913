/*
 * A singleton that owns the save data and the game's config assets, and reads and changes player
 * resources, the grass storage house and breeding units. On awake it opens or creates the save,
 * then loads each config from Resources by its type name. Most methods that change data do so in
 * the save first and then emit a GlobalEvent, so listeners read the new values. Nothing is written
 * to disk until SaveToLocal runs, which happens on destroy and from GameManager's pause,
 * focus-loss and quit hooks.
 */
using UnityEngine;
using Mowing.DataTemplate;
using TMPro;
using DORLABEX.Util;
using DORLABEX.EventDispacher;

public class DataManager : MBSingleton<DataManager>
{
    //游戏内Config配置
    public GrassConfig grassConfig;
    public GameSettingConfig gameSettingConfig;
    public GrassSaveUnitConfig grassSaveUnitConfig;
    public FarmHouseUnitConfig farmHouseUnitConfig;

    //游戏内存档
    private SaveData _saveData;

    //玩家数据对象
    public PlayerDataTemplate PlayerData => _saveData.playerData;

    //回收时候执行
    public static LazySignal recycleAction;

    protected override void SingletonAwake()
    {
        base.SingletonAwake();
        InitSaveData();
        grassConfig = LoadConfig<GrassConfig>();
        gameSettingConfig = LoadConfig<GameSettingConfig>();
        grassSaveUnitConfig = LoadConfig<GrassSaveUnitConfig>();
        farmHouseUnitConfig = LoadConfig<FarmHouseUnitConfig>();
    }

    #region InitData
    /// <summary>
    /// 通用加载Config的方法
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    private T LoadConfig<T>() where T : ScriptableObject
    {
        // For example, LoadConfig<GrassConfig>() loads Resources/Config/GrassConfig, so each asset
        // must be named exactly like its class; a missing asset gives null.
        return Resources.Load<T>($"Config/{typeof(T).Name}");
    }

    void InitSaveData()
    {
        _saveData = new SaveData("gameData.sav", "00000000000000000000000000000000", true);
        // When isInit is false, every data section is created fresh and the flag is set, so later
        // launches keep the stored values. Flush then writes the result at once.
        if (!_saveData.isInit)
        {
            "存档首次加载".CLog(Color.green);
            _saveData.playerData = new PlayerDataTemplate();
            _saveData.grassHouseData = new GrassHouseDataTemplate();
            _saveData.grassCarData = new GrassCarDataTemplate();
            _saveData.breedingData = new BreedingDataTemplate();

            _saveData.isInit = true;
        }
        _saveData.Flush();
        "存档初始化完成".CLog(Color.green);
    }
    #endregion

    #region SaveData
    public void SaveToLocal()
    {
        _saveData.playerData = _saveData.playerData;
        _saveData.grassHouseData = _saveData.grassHouseData;
        _saveData.grassCarData = _saveData.grassCarData;
        _saveData.breedingData = _saveData.breedingData;
        _saveData.Flush();
    }
    #endregion

    #region Playerdata
    public SaveData GetSaveData()
    {
        return _saveData;
    }

    /// <summary>
    /// 玩家获取gachi
    /// </summary>
    /// <returns></returns>
    public void AddPlayerCurrentGrass(int count = 1)
    {
        // Grass gained while the ground is still being generated is ignored, and no event is
        // raised.
        if (GroundManager.isCreating)
        {
            return;
        }
        PlayerData.grassAmount += count;

        GlobalEvent.onPlayerGetGrass.Emit(PlayerData.grassAmount);
    }

    /// <summary>
    /// 玩家消耗gachi
    /// </summary>
    /// <param name="cost"></param>
    public void ConsumePlayerGrass(int cost = 1)
    {
        // The cost is capped at what the player holds, and the event carries the amount actually
        // removed. With 3 grass and a cost of 5, 3 is taken, 0 is left and 3 is emitted. With no
        // grass, nothing happens.
        int real = cost;
        if (PlayerData.grassAmount > 0)
        {
            if (real > PlayerData.grassAmount)
            {
                real = PlayerData.grassAmount;
            }
            PlayerData.grassAmount -= real;
            GlobalEvent.onPlayerConsumeGrass.Emit(real);
        }
    }

    /// <summary>
    /// 玩家获取经验
    /// </summary>
    /// <param name="exp"></param>
    public void AddPlayerCurrentExp(int exp = 1)
    {
        // Below 20000 the experience is added and announced. Once it has reached 20000, the call
        // resets it to 0 and adds one level, and the passed exp is not added.
        if (PlayerData.playerExp < 20000)
        {
            PlayerData.playerExp += exp;
            GlobalEvent.onPlayerGetExp.Emit(exp);
        }
        else
        {
            PlayerData.playerExp = 0;
            PlayerData.playerLevel += 1;
        }
    }

    /// <summary>
    /// 玩家获取金币
    /// </summary>
    /// <param name="coin"></param>
    public void AddPlayerCurrentCoin(int coin = 1)
    {
        PlayerData.goldCoin += coin;
        GlobalEvent.onPlayerGetCoin.Emit(coin);
    }

    /// <summary>
    /// 玩家消耗金币
    /// </summary>
    /// <param name="cost"></param>
    /// <param name="isAutoConsume"></param>
    /// <returns></returns>
    public bool ConsumePlayerCoin(int cost = 1, bool isAutoConsume = true)
    {
        // A negative cost is refused, and a cost of 0 always succeeds. With isAutoConsume false
        // the coins are only checked, not deducted, but the consume event still fires, which
        // leaves the deduction to the caller.
        if (cost < 0)
        {
            return false;
        }
        //如果金币充足
        if (PlayerData.goldCoin >= cost)
        {
            //如果需要自动扣除，直接扣除
            if (isAutoConsume)
            {
                PlayerData.goldCoin -= cost;
            }
            GlobalEvent.onPlayerConsumeCoin.Emit(cost);
            return true;
        }
        return false;
    }
    #endregion

    #region CarData
    /// <summary>
    /// 获取割草机数据
    /// </summary>
    /// <returns></returns>
    public GrassCarDataTemplate GetGrassCarData()
    {
        return _saveData.grassCarData;
    }

    public GrassHouseDataTemplate GetGrassSaveUnitData()
    {
        return _saveData.grassHouseData;
    }

    /// <summary>
    /// 获取农场屋数据
    /// </summary>
    public FarmHouseUnitData GetFarmHouseUnitData()
    {
        //如果配置中为空
        if (farmHouseUnitConfig._data == null)
        {
            FarmHouseUnitData data = new FarmHouseUnitData();
            farmHouseUnitConfig._data = data;
            return data;
        }
        return farmHouseUnitConfig._data;
    }

    //存储仓库的数据

    /// <summary>
    /// 增加储放Grass的数量
    /// </summary>
    /// <param name="addVal"></param>
    public bool AddGrassSaveUnitAmount(int addVal = 1, bool autoConsume = true)
    {
        // The event fires whether or not AddAmount succeeded. With autoConsume, the same addVal is
        // then taken from the grass the player carries, capped as in ConsumePlayerGrass.
        bool success = _saveData.grassHouseData.AddAmount(addVal);
        GlobalEvent.onSaveGrassByUnit.Emit(_saveData.grassHouseData);

        if (autoConsume)
        {
            ConsumePlayerGrass(addVal);
        }

        return success;
    }

    /// <summary>
    /// 减少储放Grass的数量
    /// </summary>
    /// <param name="minusVal"></param>
    public bool MinusGrassSaveUnitAmount(int minusVal = 1)
    {
        bool success = _saveData.grassHouseData.MinusAmount(minusVal);
        GlobalEvent.onGetGrassByUnit.Emit(_saveData.grassHouseData);
        return success;
    }

    /// <summary>
    /// Returns how much was actually taken. With 2 stored and getCount 5, the store is set to 0 and
    /// 2 is returned. With 7 stored, 5 is removed and 5 is returned. Either way, onGetGrassByUnit
    /// is emitted.
    /// </summary>
    public int GetGrassByUnit(int getCount = 1)
    {
        int realGet = getCount;
        if (_saveData.grassHouseData.currentGrassAmount >= getCount)
        {
            _saveData.grassHouseData.MinusAmount(getCount);
            GlobalEvent.onGetGrassByUnit.Emit(_saveData.grassHouseData);
            return realGet;
        }
        else
        {
            realGet = _saveData.grassHouseData.currentGrassAmount;
            SetGrassSaveUnitAmount(0);
            GlobalEvent.onGetGrassByUnit.Emit(_saveData.grassHouseData);
            return realGet;
        }
    }

    public bool CheckCanConsumeGrassByUnit(int checkAmount = 1)
    {
        return (checkAmount <= _saveData.grassHouseData.currentGrassAmount);
    }

    /// <summary>
    /// 设置储放Grass数量
    /// </summary>
    /// <param name="amount"></param>
    public void SetGrassSaveUnitAmount(int amount)
    {
        _saveData.grassHouseData.SetAmount(amount);
    }
    #endregion

    #region BreedingData
    /// <summary>
    /// 获取解锁对应类型养殖单位需要的金币
    /// </summary>
    /// <param name="animalType"></param>
    /// <returns></returns>
    public int GetBreedingUnlockCostByType(AnimalType animalType)
    {
        // The first animal type, 羊, is free, and every other type costs 1000.
        if (animalType == AnimalType.羊)
        {
            return 0;
        }
        else
        {
            return 1000;
        }
    }

    //获取对应类型的解锁状态
    public bool GetBreedingUnlockStateByType(AnimalType animalType)
    {
        return _saveData.breedingData.GetTargetByType(animalType).isUnlock;
    }

    //解锁对应类型的动物
    public void SetBreedingUnlockByType(AnimalType animalType, bool unlock = true)
    {
        _saveData.breedingData.GetTargetByType(animalType).isUnlock = unlock;
        GlobalEvent.onNewBreedingUnitUnlock.Emit(animalType, unlock);
    }

    //获取对应类型的数据节点
    public BreedingDataInfo GetBreedingDataInfoByType(AnimalType animalType)
    {
        return _saveData.breedingData.GetTargetByType(animalType);
    }

    public int GetBreedingGrassCapacityBuType(AnimalType animalType)
    {
        // The capacity is a fixed 1000 for every type, the same value AddBreedingGrassAmountByType
        // passes.
        return 1000;
    }

    public void AddBreedingGrassAmountByType(AnimalType animalType, int amount)
    {
        int capacity = 1000;
        _saveData.breedingData.GetTargetByType(animalType).AddGrassAmount(amount, capacity);
    }

    public int GetAllCurrentAnimalCount()
    {
        // Sums animalCount over every breeding unit in the save; CustomerManager keeps spawning
        // customers only while this is above zero.
        int count = 0;
        for (int i = 0; i < _saveData.breedingData.unitDataInfos.Count; i++)
        {
            count += _saveData.breedingData.unitDataInfos[i].animalCount;
        }
        return count;
    }

    /// <summary>
    /// SellAnimalByCustomer and BuyAnimalByCustomer both sell one animal through SellAnimal and
    /// emit onAnimalSell with a count of 1. They differ in where the 800 coins go: this method pays
    /// the player directly. Both return false with no event when SellAnimal fails.
    /// </summary>
    public bool SellAnimalByCustomer(AnimalType animalType)
    {
        if (GetBreedingDataInfoByType(animalType).SellAnimal())
        {
            GlobalEvent.onAnimalSell.Emit(animalType, 1);
            AddPlayerCurrentCoin(800);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The 800 coins go to the unit's uncollected coins instead of to the player.
    /// </summary>
    public bool BuyAnimalByCustomer(AnimalType animalType)
    {
        BreedingDataInfo dataInfo = GetBreedingDataInfoByType(animalType);
        if (dataInfo.SellAnimal())
        {
            GlobalEvent.onAnimalSell.Emit(animalType, 1);
            AddBreedingGoldCoinByData(dataInfo, 800);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void AddBreedingGoldCoinByData(BreedingDataInfo breedingData, int amount = 1)
    {
        breedingData.goldCoinAmount += amount;
        GlobalEvent.onBreedingGoldCoinAdd.Emit(breedingData.animalType, amount);
    }
    /// <summary>
    /// The stored coins are only cleared here and not added to the player; this method emits just
    /// the collect event.
    /// </summary>
    public void CollectBreedingGoldCoinByType(AnimalType animalType)
    {
        GetBreedingDataInfoByType(animalType).goldCoinAmount = 0;
        GlobalEvent.onBreedingGoldCoinCollect.Emit(animalType);
    }

    /// <summary>
    /// 检测单位是否满足解锁条件
    /// </summary>
    public bool CheckBreedingCanUnlockByType(BreedingDataInfo dataInfo)
    {
        // The required level is the enum value plus one. For example, a type whose value is 2
        // unlocks at player level 3 or above.
        int requireLevel = (int)dataInfo.animalType;
        if (PlayerData.playerLevel >= (requireLevel + 1))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    private void OnDestroy()
    {
        "销毁数据管理对象".CLog(Color.red);
        // recycleAction listeners run before the final save, so changes they make to the save data
        // are written too.
        recycleAction.Emit();
        SaveToLocal();
    }

}
