using System;

namespace DORLABEX.View.Attributes
{
    /// <summary>
    /// 视图脚本特性类。该类对视图脚本进行特性标记。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ViewScriptAttribute : Attribute
    {
    }


    /// <summary>
    /// 场景脚本特性类。该类对场景管理脚本进行特性标记。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class SceneScriptAttribute : Attribute
    {
    }
}
