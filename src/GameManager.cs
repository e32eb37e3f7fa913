/*
 * A game-wide singleton that applies run settings on awake. In the first build scene it registers
 * the anti-addiction callback with the SDK and loads scene 1 after five seconds. It also provides
 * debug keys for time scale and weapon switching, a quality toggle, and static helpers that open
 * and close UI views through a lazily found UIDirector. Its quit routine freezes tweens and time
 * before terminating. It saves through DataManager whenever the app is paused, loses focus or
 * quits.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DORLABEX.Util;
using DORLABEX.OhayooAdapter;
using DG.Tweening;
using Mowing.DataTemplate;
using Mowing.UIPanel;
using DORLABEX.UI;
using DORLABEX.EventDispacher;
using DORLABEX.Threading;

public class GameManager : MBSingleton<GameManager>
{
    public Light MainLight
    {
        get
        {
            // The light is found once and cached; FindObjectOfType returns whichever active Light
            // it finds first, so a scene with several lights gets just one of them.
            if(_mainLight == null)
            {
                _mainLight = FindObjectOfType<Light>();
            }
            return _mainLight;
        }
    }
    private bool isHacked;
    private Light _mainLight;

    

    public static UIDirector UIDirector { get { if (_uiDirector == null) { _uiDirector = FindObjectOfType<UIDirector>(); } return _uiDirector; } }
    static UIDirector _uiDirector;

    protected override void SingletonAwake()
    {
        base.SingletonAwake();
        InitGameSystem();
    }

    private void Start()
    {
        // Only the first build scene starts the game flow; later scenes skip it.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            StartCoroutine(StartGame());
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Equals))
        {
            Time.timeScale += 0.2f;
            $"时间比例变化{Time.timeScale}".CLog();
        }
        // Each press removes 0.2 only while the scale is at least 0.3. From 1 it goes 0.8, 0.6,
        // 0.4, 0.2 and then stops, so this key never brings it to 0.
        if (Input.GetKeyDown(KeyCode.Minus))
        {
            if (Time.timeScale >= 0.3f)
            {
                Time.timeScale -= 0.2f;
                $"时间比例变化{Time.timeScale}".CLog();
            }
            else
            {
                $"时间比例已达下限{Time.timeScale}".CLog();
            }
        }
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Time.timeScale = 1;
            $"恢复时间比例1".CLog();
        }
        if (Input.GetKeyDown(KeyCode.F12))
        {
            GlobalEvent.switchPlayerWeapon.Emit(WeaponName.割草机);
        }
    }

    private void InitGameSystem()
    {
        //设置一些游戏运行设置
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
        GlobalParameters.IsIOS = false;
        DORLABEX.Advertisement.AdController.Startup();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <returns></returns>
    IEnumerator StartGame()
    {
        //设置防沉迷回调
        OhayooSdkAdapter.SetAntiAddictionCallback(AntiAddictionCallback);

        //单例依赖出现的不符合预期的异常的安全处理
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene(1);
    }

    #region 质量速度调试
    public void SetQuality(bool isHigh)
    {
        // High selects quality level 4 with soft shadows and post-processing on. Low selects level
        // 2 with hard shadows and post-processing off. Camera.main must carry a PostProcessLayer,
        // or GetComponent returns null and the call throws.
        QualitySettings.SetQualityLevel(isHigh ? 4 : 2);
        MainLight.shadows = isHigh ? LightShadows.Soft : LightShadows.Hard;
        Camera.main.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>().enabled = isHigh;
    }
    #endregion

    /// <summary>
    /// Loads scene 1 at most once per instance, independent of the load in StartGame.
    /// </summary>
    public void HackRunNext()
    {
        if (isHacked)
        {
            return;
        }
        SceneManager.LoadScene(1);
        isHacked = true;
    }


    private void AntiAddictionCallback(OhayooAntiAddictionResult result)
    { 
        if (result.AutoPopup)
        {
            // Queuing the quit moves it onto the main thread, since SafeQuitGame touches Unity
            // time and DOTween state.
            ThreadHelper.QueueOnMainThread(SafeQuitGame);
        }
    }

    /// <summary>
    /// 安全退出游戏
    /// </summary>
    public static void SafeQuitGame()
    {
        //1.退出游戏前的相关安全处理
        //先暂停所有的DOTween
        DOTween.PauseAll();
        // All tweens and game time are frozen before Terminate, so nothing keeps animating or
        // ticking during the exit.
        DOTween.timeScale = 0;
        Time.timeScale = 0;

        //2.退出游戏
        AppUtil.Terminate();
    }

    public static T OpenView<T>(UIDirector.UILevelRoot uiLevelRoot = UIDirector.UILevelRoot.Common) where T : DORLABEX.View.ViewScriptBase
    {
        return UIDirector.OpenView<T>(uiLevelRoot);
    }

    public static T CloseView<T>() where T : DORLABEX.View.ViewScriptBase
    {
        return UIDirector.CloseView<T>();
    }

    private void OpenTestView()
    {
        OpenView<UITestView>();
    }
    private void CloseTestView()
    {
        CloseView<UITestView>();
    }

    #region SaveGame
    void OnApplicationPause(bool pauseStatus)
    {
        // Saving on pause and on focus loss as well as on quit covers platforms that may suspend
        // or end the app without a quit callback.
        if (pauseStatus)
        {
            "游戏暂停".CLog(Color.red);
            //游戏暂停事件
            DataManager.Instance.SaveToLocal();
        }
        else
        {
            "游戏继续".CLog(Color.red);
        }
    }
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            "焦点选中".CLog(Color.red);
        }
        else
        {
            DataManager.Instance.SaveToLocal();
            "焦点失去".CLog(Color.red);
        }
    }
    protected override void OnApplicationQuit()
    {
        "退出游戏".CLog(Color.red);
        //游戏退出事件
        DataManager.Instance.SaveToLocal();
    }
    #endregion
}
