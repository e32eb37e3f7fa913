// Stand-in for Unity's UnityEngine.LayerMask (engine core); not the real engine.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers; the project defines no user layers here.
        private static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            return Array.IndexOf(Names, layerName);
        }
    }
}
