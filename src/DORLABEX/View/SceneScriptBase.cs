/*
 * Registers each scene's script in a static dictionary keyed by scene name so any object can reach
 * that scene's UIDirector. Awake adds or overwrites the entry, so the last script to wake in a
 * scene wins; OnDestroy removes it only if it still points at this script. Lookups drop entries
 * whose objects Unity has destroyed.
 */
using System.Collections.Generic;
using DORLABEX.UI;
using DORLABEX.View.Attributes;
using UnityEngine;

namespace DORLABEX.View
{
    /// <summary>
    /// 场景脚本基类。
    /// <para>场景脚本挂在需要被引用的场景根节点上，用于辅助游戏管理 UI 组件，场景脚本非单例，每次只能存在一个。该类继承于 <see cref="MonoBehaviour"/>。</para>
    /// <para>场景脚本挂载单一实例化脚本时使用 <see cref="SceneScriptEditor"/>；若需要实现复杂逻辑或需要引用其他非实例化脚本或对象，
    /// 则应继承该类。统一通过静态方法 <see cref="GetSceneScript(string)"/> 或 <see cref="GetUIDirector(GameObject)"/> 获取挂载的场景脚本实例。</para>
    /// </summary>
    [SceneScript]
    [DisallowMultipleComponent]
    public class SceneScriptBase : MonoBehaviour
    {
        [Header("UI控制器")]
        public UIDirector uiDirector;
        /// <summary>
        /// Shared by every subclass and created on the first Awake; until then every lookup returns
        /// null.
        /// </summary>
        private static Dictionary<string, SceneScriptBase> _sceneScripts;
        protected bool _awaken;

        /// <summary>
        /// 提供场景名，获取挂载场景脚本。
        /// </summary>
        /// <param name="sceneName">场景名字符串。</param>
        /// <returns>与给定场景名匹配的场景脚本。</returns>
        public static SceneScriptBase GetSceneScript(string sceneName)
        {
            if (!string.IsNullOrEmpty(sceneName) &&
                _sceneScripts != null &&
                _sceneScripts.TryGetValue(sceneName, out var script))
            {
                // A destroyed script compares equal to null, so its entry is purged while the
                // returned value still reads as null to callers.
                if (null == script)
                {
                    _sceneScripts.Remove(sceneName);
                }

                return script;
            }

            return null;
        }

        /// <summary>
        /// 提供 GameObject 对象，获取挂载场景脚本。
        /// </summary>
        /// <param name="go"><see cref="GameObject"/> 对象。</param>
        /// <returns><see cref="UIDirector"/> 实例。</returns>
        public static UIDirector GetUIDirector(GameObject go)
        {
            // Requires a non-null go; its scene name selects the registry entry.
            var script = GetSceneScript(go.scene.name);
            if (null != script)
            {
                return script.uiDirector;
            }

            return null;
        }

        /// <summary>
        /// Unity 生命周期。
        /// </summary>
        protected virtual void Awake()
        {
            if (_sceneScripts == null)
            {
                _sceneScripts = new Dictionary<string, SceneScriptBase>();
            }

            _sceneScripts[gameObject.scene.name] = this;
        }

        /// <summary>
        /// Unity 生命周期。
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (_sceneScripts != null)
            {
                // Comparing with this keeps a newer script that replaced the entry from being
                // removed when the older one is destroyed.
                if (_sceneScripts.TryGetValue(gameObject.scene.name, out var script) &&
                    script == this)
                {
                    _sceneScripts.Remove(gameObject.scene.name);
                }
            }
        }
    }
}
