/*
 * Empty component type that declares no fields, methods or callbacks.
 */
using DORLABEX.Util;
using UnityEngine;

namespace DORLABEX.UI
{
    public class UIViewButtonArgs : MonoBehaviour
    {
    }
}
