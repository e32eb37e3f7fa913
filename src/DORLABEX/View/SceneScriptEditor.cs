using UnityEngine;

namespace DORLABEX.View
{
    /// <summary>
    /// 辅助场景管理脚本类。
    /// <para>挂载在场景中有且仅有的管理对象上，每个场景仅能挂载一个。</para>
    /// </summary>
    [DisallowMultipleComponent]
    [ExecuteAlways]
    public class SceneScriptEditor : MonoBehaviour
    {
    }
}
