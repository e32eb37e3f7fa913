using System;
using DORLABEX.Cache;
using DORLABEX.View;
using DORLABEX.View.Attributes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DORLABEX.UI
{
    public partial class UIDirector
    {
        /// <summary>
        /// 泛型打开视图。
        /// 动态泛型参数类型以获取视图名称，提供视图层级根节点和其他传参，是打开视图的最常用方式之一（与方法重载 OpenView 共用实现）。
        /// 方法实现步骤：
        /// 1、根据传入的视图类型获取传入视图的名称。
        /// 2、调用 OpenView 方法，获取目标视图。
        /// 3、如果视图不为 null，设置视图节点的层级，并返回该视图；否则返回 null。
        /// </summary>
        /// <param name="uilevel">视图层级。</param>
        /// <param name="argsOpen">传入的参数。</param>
        /// <param name="ignoreAnimation">是否启用动画。</param>
        /// <typeparam name="T">继承于 ViewScriptBase 的视图或窗口。</typeparam>
        /// <returns>视图脚本实例。</returns>
        public T OpenView<T>(UILevelRoot uilevel = UILevelRoot.Common, object argsOpen = null, bool ignoreAnimation = false)
            where T : ViewScriptBase
        {
            // The view's name must equal the class name, because both the scene search and the
            // resource path "DLGUI/" + name use it.
            var viewName = typeof(T).Name;
            // Open runs inside this call, before the view is moved to its layer, so during Open
            // the view still sits under its old parent or under viewMasterCanvas.
            var result = OpenView(viewName, argsOpen, ignoreAnimation) as T;
            if (result != null)
            {
                // SetParent keeps the world position by default, so the view keeps its on-screen
                // placement when it moves to the layer root.
                SetUILevel(uilevel, result.transform);
                return result;
            }
            return null;
        }

        /// <summary>
        /// 泛型关闭视图。
        /// 动态泛型参数类型以获取视图名称，提供视图层级根节点和其他传参。
        /// 方法实现步骤：
        /// 1、根据传入的视图类型获取传入的视图名称。
        /// 2、调用 CloseView 方法，关闭指定视图。
        /// </summary>
        /// <param name="argsClose">传入的参数。</param>
        /// <param name="ignoreAnimation">是否启用动画。</param>
        /// <typeparam name="T">继承于 ViewScriptBase 的视图或窗口。</typeparam>
        /// <returns>视图脚本实例。</returns>
        public T CloseView<T>(object argsClose = null, bool ignoreAnimation = false)
            where T : ViewScriptBase
        {
            var viewName = typeof(T).Name;
            // CloseView returns the view it found even when that view is not of type T, and the
            // "as" cast then yields null.
            return CloseView(viewName, argsClose, ignoreAnimation) as T;
        }

        /// <summary>
        /// 设置视图所属层级。
        /// 通过 Transform 的方法设置视图所属的层级，使用 transform.SetParent 进行挂载。
        /// </summary>
        /// <param name="levelRoot">UI 层级。</param>
        /// <param name="view">视图节点。</param>
        public void SetUILevel(UILevelRoot levelRoot, Transform view)
        {
            // An enum value outside the four named ones is only logged in red, and the view stays
            // under its current parent.
            switch (levelRoot)
            {
                case UILevelRoot.Bg:
                    view.SetParent(bgRoot);
                    break;
                case UILevelRoot.Common:
                    view.SetParent(commonRoot);
                    break;
                case UILevelRoot.Forward:
                    view.SetParent(forwardRoot);
                    break;
                case UILevelRoot.Toast:
                    view.SetParent(toastRoot);
                    break;
                default:
                    ("错误层级目标" + levelRoot).CLog(Color.red);
                    break;
            }
        }

        /// <summary>
        /// 处理预制试图
        /// </summary>
        public bool IsPresetView(string viewName)
        {
            // The scan of preset views happens on the first call here, not at startup.
            LazyInitPresetViews();
            return _presetViews.ContainsKey(viewName);
        }

        /// <summary>
        /// 打开视图。
        /// 先在场景中查找一份期望打开的视图，或者通过 <see cref="ResourcesCache"/> 加载资源获取一份实例化的对象。
        /// </summary>
        /// <param name="viewName">视图名称。</param>
        /// <param name="argsOpen">打开视图传入的参数。</param>
        /// <param name="ignoreAnimation">是否启用动画。</param>
        /// <returns>视图脚本实例。</returns>
        public ViewScriptBase OpenView(string viewName, object argsOpen = null, bool ignoreAnimation = false)
        {
            // A view that is already closing is skipped, so opening it during its close creates a
            // new instance from resources instead of reviving the closing one.
            var view = FindViewInScene(viewName, true);
            if (null == view)
            {
              // Returns null when no resource exists under "DLGUI/" + viewName, and then Open is
              // not called.
              view = InstantiateView(viewName);
            }

            if (null != view)
            {
                 view.Open(argsOpen, ignoreAnimation);
            }
     
            return view;
        }

        /// <summary>
        /// 关闭视图。
        /// 根据场景中查找给定名称的视图，通知视图关闭。
        /// </summary>
        /// <param name="viewName">视图名称。</param>
        /// <param name="argsClose">关闭视图传入的参数。</param>
        /// <param name="ignoreAnimation">是否启用动画。</param>
        /// <returns>视图脚本实例。</returns>
        public ViewScriptBase CloseView(string viewName, object argsClose = null, bool ignoreAnimation = false)
        {
            // A view that is already being destroyed is not found, so closing it again returns
            // null and does nothing.
            var view = FindViewInScene(viewName, true);
            if (null != view)
            {
                view.Close(argsClose, ignoreAnimation);
            }
            return view;
        }

        /// <summary>
        /// Closes the view when it is open and opens it otherwise, and returns it.
        /// </summary>
        public ViewScriptBase ToggleView(string viewName, object argsOpen = null, object argsClose = null, bool ignoreAnimation = true)
        {
            var view = FindViewInScene(viewName, true);
            if (null != view && view.gameObject.activeSelf)
            {
                return CloseView(viewName, argsClose, ignoreAnimation);
            }
            return OpenView(viewName, argsOpen, ignoreAnimation);
        }
    }
}
