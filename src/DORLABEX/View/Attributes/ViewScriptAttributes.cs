/*
 * Declares marker attributes for view script fields and methods that record a child path, asset
 * path or component type. They hold data only: each constructor stores its arguments in properties
 * and none has further logic. Field attributes describe children or components to look up;
 * OnClickButton and OnValueChange mark methods against a button or toggle path.
 */
using System;
using UnityEngine;

namespace DORLABEX.View.Attributes
{
    /// <summary>
    /// Can mark a field once; its optional properties have public setters, so they can be given as
    /// named arguments in the attribute usage.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class ChildAttribute : Attribute
    {
        public string path { get; set; }
        /// <summary>
        /// The one-argument constructor leaves the type as GameObject.
        /// </summary>
        public Type childType { get; set; } = typeof(GameObject);
        public string remark { get; set; }
        public string formerPath { get; set; }
        public Type formerType { get; set; }


        public ChildAttribute(string path)
        {
            this.path = path;
        }

        public ChildAttribute(string path, Type childType)
        {
            this.path = path;
            this.childType = childType;
        }
    }


    /// <summary>
    /// 支持查找 MonoBehaviour 脚本。
    /// 该特性目前仅支持单一实例的 MonoBehaviour 查找，不常用。
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class ComponentAttribute : Attribute
    {
        /// <summary>
        /// Set only through the constructor, where it defaults to null when omitted.
        /// </summary>
        public string childPath { get; private set; }

        public ComponentAttribute(string childPath = null)
        {
            this.childPath = childPath;
        }
    }


    /// <summary>
    /// 支持查找 MonoBehaviour 脚本。
    /// 该特性目前仅支持单一实例的 MonoBehaviour 查找，不常用。
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class ComponentInParentAttribute : Attribute
    {
    }


    /// <summary>
    /// 支持查找 MonoBehaviour 脚本。
    /// 该特性目前仅支持单一实例的 MonoBehaviour 查找，不常用。
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class ComponentInChildrenAttribute : Attribute
    {
        public string searchFrom { get; private set; }

        public ComponentInChildrenAttribute(string searchFrom = null)
        {
            this.searchFrom = searchFrom;
        }
    }


    /// <summary>
    /// AllowMultiple is true here and for FindChild, so one field may carry several asset paths;
    /// Inherited is false throughout.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field,
        AllowMultiple = true, Inherited = false)]
    public class AssetReferenceAttribute : Attribute
    {
        public string assetPath { get; private set; }

        public AssetReferenceAttribute(string assetPath)
        {
            this.assetPath = assetPath;
        }
    }


    [AttributeUsage(AttributeTargets.Field,
        AllowMultiple = true, Inherited = false)]
    public class FindChildAttribute : Attribute
    {
        public string path { get; private set; }

        public FindChildAttribute(string path)
        {
            this.path = path;
        }
    }


    [AttributeUsage(AttributeTargets.Field,
        AllowMultiple = false, Inherited = false)]
    public class AddComponentAttribute : Attribute
    {
        public Type componentType { get; private set; }

        public AddComponentAttribute(Type componentType)
        {
            this.componentType = componentType;
        }
    }


    /// <summary>
    /// Targets methods, not fields, once per method, keyed by the button's path string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method,
        AllowMultiple = false, Inherited = false)]
    public class OnClickButtonAttribute : Attribute
    {
        public string buttonPath { get; private set; }

        public OnClickButtonAttribute(string buttonPath)
        {
            this.buttonPath = buttonPath;
        }
    }
    

    [AttributeUsage(AttributeTargets.Method,
        AllowMultiple = false, Inherited = false)]
    public class OnValueChangeAttribute : Attribute
    {
        public string togglePath { get; private set; }

        public OnValueChangeAttribute(string togglePath)
        {
            this.togglePath = togglePath;
        }
    }
}
