/*
 * Keeps the director's record of views: preset views that sit as direct children of the director,
 * and views cloned from prefabs under the DLGUI resource folder. LazyInitPresetViews builds both
 * the name dictionary and the scene list once; InstantiateView appends to that list.
 */
using System.Collections.Generic;
using DORLABEX.Cache;
using DORLABEX.View;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DORLABEX.UI
{
    public partial class UIDirector
    {
        /// <summary>
        /// 实例化视图脚本。
        /// 通过 <see cref="ResourcesCache"/> 加载资源，获取视图实例以对其进行实例化，
        /// 若获取到的实例不为 null，则将其实例挂载到视图主画布下作为子节点，并获取生成的 <see cref="ViewScriptBase"/> 脚本实例；
        /// 否则返回 null。
        /// </summary>
        /// <param name="viewName">视图资源名称。</param>
        /// <returns>视图脚本实例。</returns>
        private ViewScriptBase InstantiateView(string viewName)
        {
            var prefab = ResourcesCache.GetOrLoad<ViewScriptBase>("DLGUI/" + viewName);
            if (null != prefab)
            {
                var view = Object.Instantiate(prefab, viewMasterCanvas.transform);
                // Unity names a clone with a "(Clone)" suffix; renaming it to viewName lets
                // FindViewInScene's exact name match find it again.
                view.gameObject.name = viewName;
                // Relies on _viewsInScene already existing, which OpenView ensures by calling
                // FindViewInScene, and so LazyInitPresetViews, first.
                _viewsInScene.Add(view);
                return view;
            }

            return null;
        }

        private bool GetPresetView(string viewName, out ViewScriptBase result)
        {
            LazyInitPresetViews();
            if (_presetViews.TryGetValue(viewName, out result))
            {
                // Unity's == reports a destroyed view as null, so the stale entry is removed and
                // the lookup fails.
                if (null == result)
                {
                    _presetViews.Remove(viewName);
                    return false;
                }
                
                return true;
            }

            result = null;
            return false;
        }

        private void LazyInitPresetViews()
        {
            if (_presetViewsInited)
                return;

            _presetViews = new Dictionary<string, ViewScriptBase>();
            var root = transform;
            // Only direct children are scanned; for two children with one name, the later one
            // stays in the dictionary.
            for (int i = 0, c = root.childCount; i < c; i++)
            {
                if (root.GetChild(i).GetComponent<ViewScriptBase>() is var view && null != view)
                {
                    _presetViews[view.name] = view;
                }
            }

            // Presets become the oldest entries, so backward searches prefer later clones of the
            // same name.
            if (_viewsInScene == null)
            {
                _viewsInScene = new List<ViewScriptBase>(_presetViews.Count);
                _viewsInScene.AddRange(_presetViews.Values);
            }
            _presetViewsInited = true;
        }
    }
}
