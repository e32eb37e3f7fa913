/*
 * Empty component, one per object, also active in edit mode.
 */
using UnityEngine;

namespace DORLABEX.View
{
    [DisallowMultipleComponent]
    [ExecuteAlways]
    public class ViewEditor : MonoBehaviour
    {
    }
}
