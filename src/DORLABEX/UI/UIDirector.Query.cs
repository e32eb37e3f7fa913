/*
 * Looks up a registered view by exact, case-sensitive name, walking the scene list from its newest
 * entry back, so the most recently added match wins and an empty list gives null.
 */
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
        /// 根据给定的名称查找对应的场景视图或窗口。通常用于查找不需要自动销毁的视图。
        /// </summary>
        public ViewScriptBase FindViewInScene(string viewName, bool ignoreDestroying = false)
        {
            LazyInitPresetViews();
            for (var i = _viewsInScene.Count - 1; i >= 0; i--)
            {
                var view = _viewsInScene[i];
                if (null != view && 
                    string.Equals(viewName, view.name, System.StringComparison.Ordinal))
                {
                    // With ignoreDestroying set, a match in the Destroying state is skipped and
                    // older entries are still checked; destroyed entries already fail the null
                    // test.
                    if (!ignoreDestroying || view.viewState != ViewScriptBase.State.Destroying)
                    {
                        return view;
                    }
                }
            }

            return null;
        }
    }
}
