using System;
using System.Collections.Generic;
using DORLABEX.Cache;
using DORLABEX.View;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DORLABEX.UI
{
    /// <summary>
    /// UI 导演类。
    /// 对视图控制器的一次封装。该类是一个带有 <see cref="MonoBehaviour"/> 脚本的实例化对象，
    /// 常驻在场景中，由场景脚本（<see cref="SceneScriptBase"/>）持有引用。
    /// 该类将视图的根节点组成一块，伴随对视图的继承类 <see cref="ViewScriptBase"/> 的常用行为创建的方法扩展，以实现更便捷的访问 API。
    ///
    /// layer pages:
    ///
    /// 1、bgRoot: background layer
    ///
    /// 2、commonRoot: common layer
    ///
    /// 3、forwardRoot: forward layer
    ///
    /// 4、toastRoot: toast layer
    /// </summary>
    public partial class UIDirector : MonoBehaviour
    {
        /// <summary>
        /// The layers are listed from back to front: background, common, forward and toast.
        /// </summary>
        public enum UILevelRoot
        {
            /// <summary>
            /// 背景层
            /// </summary>
            Bg,
            
            /// <summary>
            /// 一般层
            /// </summary>
            Common,
            
            /// <summary>
            /// 前置层
            /// </summary>
            Forward,
            
            /// <summary>
            /// Toast
            /// </summary>
            Toast
        }
        
        /// <summary>
        /// 视图背景层
        /// </summary>
        public RectTransform bgRoot;
        
        /// <summary>
        /// 视图一般层
        /// </summary>
        public RectTransform commonRoot;
        
        /// <summary>
        /// 视图前置层
        /// </summary>
        public RectTransform forwardRoot;
        
        /// <summary>
        /// 视图提示层
        /// </summary>
        public RectTransform toastRoot;

        /// <summary>
        /// This constant is not used by the code shown.
        /// </summary>
        private const string TAG = "UIDirector";

        /// <summary>
        /// 视图根节点的主画布
        /// </summary>
        public Canvas viewMasterCanvas = null;

        /// <summary>
        /// 弹窗根节点的主画布
        /// </summary>
        public Canvas popupMasterCanvas = null;
        
        /// <summary>
        /// 场景视图名称字典
        /// </summary>
        private Dictionary<string, ViewScriptBase> _presetViews;
        /// <summary>
        /// Once set, _presetViews is never rebuilt, so children added after the first scan are not
        /// registered as preset views.
        /// </summary>
        private bool _presetViewsInited;

        /// <summary>
        /// 场景视图列表
        /// </summary>
        private List<ViewScriptBase> _viewsInScene;
    }
}
