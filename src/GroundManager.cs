/*
 * Builds a row of grass areas from a prefab and keeps them in a list that rebuilds and
 * control-mode changes later act on. InitGround starts the CreateGround coroutine. For each new
 * GrassManager it lets setCurrentAreaProperty listeners configure it, calls Create, and waits
 * until it stops loading. Once every area exists, they are laid out along _createStep and the
 * weapon is enabled again. OnPlayerCtrlModeChanged, registered in Init, pushes the current cut
 * radius and cutting transform into the shared grass config and into every area.
 */
using System.Collections;
using System.Collections.Generic;
using DORLABEX;
using DORLABEX.EventDispacher;
using DORLABEX.Util;
using DORLABEX.UI;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 草场管理器
/// </summary>
public class GroundManager : MonoBehaviour
{
    public struct GrassAreaProperty
    {
        public float areaWidth;
        public float areaLength;
        public float grassDensity;
        public float grassSize;
        public float grassHeight;
    }
    public GameObject grassGroundPre;//!<草场预制体
    [SerializeField]
    private int _createCount = 10;
    [SerializeField]
    private Vector3 _createStep = new Vector3(20, 0, 0);
    [SerializeField]
    private Vector2 _cutRange = new Vector2(1.6f, 3.8f);
    [SerializeField]
    private PlayerController _player;
    private readonly List<GrassManager> _grassMgr = new List<GrassManager>();
    private GrassManager CurrentGrassGround { get; set; }
    public LazySignal<GrassManager> setCurrentAreaProperty;
    public static bool isCreating;
    public static bool isCreated;
    public void Init()
    {
        if (_player == null) _player = FindObjectOfType<PlayerController>();
        GlobalEvent.onChangeControllerState.Add(OnPlayerCtrlModeChanged);//改变草坪修剪模式
    }
    /// <summary>
    /// 初始化主地表
    /// </summary>
    public void InitGround()
    {
        StartCoroutine(CreateGround());
        // isCreated turns true as soon as the coroutine starts; isCreating is the flag that stays
        // true until the last area has loaded.
        isCreated = true;
    }
    /// <summary>
    /// 重新生成地面
    /// </summary>
    public void ReBuildGround()
    {
        // The event is emitted even when no areas exist; only the per-area regrowth is skipped.
        GlobalEvent.onRebirthAllBar.Emit();
        if (_grassMgr.Count == 0)
            return;
        for (var i = 0; i < _grassMgr.Count; i++)
        {
            _grassMgr[i].RebirthAll();
        }
    }
    private void OnPlayerCtrlModeChanged(bool isDriving,Transform cutObj)
    {
        // Driving picks the larger reach: with the defaults, 3.8 rather than 1.6 on foot.
        var range = isDriving ? _cutRange.y : _cutRange.x;
        MBSingleton<DataManager>.Instance.grassConfig.SetGrassGroundConfig(range,cutObj);
        for (var i = 0; i < _grassMgr.Count; i++)
        {
            _grassMgr[i].effectRadius = range;
            // Slot 0 of each area's obstacle array holds the current cutting transform and is
            // overwritten on every mode change.
            _grassMgr[i].obstacles[0] = cutObj;
        }
    }
    IEnumerator CreateGround()
    {
        PreCreateFx();
        _grassMgr.Clear();
        GlobalEvent.setCurrentWeaponActiveState.Emit(false);
        isCreating = true;
        for (int i = 0; i < _createCount; i++)
        {
            var gm = Instantiate(grassGroundPre, transform).GetComponent<GrassManager>();
            setCurrentAreaProperty.Emit(gm);
            // Areas are numbered from 1, so the first one gets Create(1).
            gm.Create(i + 1);
            _grassMgr.Add(gm);
            // Reassigned on each pass, but always to the first area.
            CurrentGrassGround = _grassMgr[0];
            while (gm.IsLoading)
            {
                yield return null;
            }
            // One extra frame between areas, even when loading finished at once.
            yield return null;
        }       
        for (var i = 0; i < _grassMgr.Count; i++)
        {
            // Placed only after all have loaded; with the default step (20,0,0), the area at i = 2
            // sits 40 units along x and the tenth sits at 180.
            _grassMgr[i].transform.position = transform.position + _createStep * i;
        }
        isCreating = false;
        GlobalEvent.setCurrentWeaponActiveState.Emit(true);
        GlobalEvent.setLevelActiveState.Emit(2,false);
        GlobalEvent.setLevelActiveState.Emit(3,false);
        System.GC.Collect();
        ExtentionFun.CLog("草场加载完成",Color.yellow);
    }
    private static void PreCreateFx(){
        // Takes 1050 death effects from the pool up front. Each is pushed back through a
        // zero-delay DOTween call, so the loop holds all of them before any is returned.
        for(var i = 0;i < 1050;i ++){
            var fx = MonoPool.Allocate<ParticleSystem>(MBSingleton<DataManager>.Instance.grassConfig.m_deadFx.gameObject);
            DOVirtual.DelayedCall(0,() => fx.gameObject.Push());
        }
    }
}
