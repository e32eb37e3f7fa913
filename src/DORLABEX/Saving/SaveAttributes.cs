using System;

namespace DORLABEX.Saving
{
    /// <summary>
    /// On a save key enum member: the type of the value stored under that key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class SaveAttribute : Attribute
    {
        public Type type { get; private set; }

        public SaveAttribute(Type type)
        {
            this.type = type;
        }
    }

    /// <summary>
    /// On a save key enum: the file and type that the editor's code generator writes for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
    public class CodeGenAttribute : Attribute
    {
        public string filePath { get; private set; }
        public string typeName { get; private set; }
        public bool isPartialType { get; set; }
        public string typeNamespace { get; set; }

        public CodeGenAttribute(string filePath, string typeName)
        {
            this.filePath = filePath;
            this.typeName = typeName;
        }
    }
}
