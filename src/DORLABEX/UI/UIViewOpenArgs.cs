/*
 * Empty component that implements IViewOpenArgs without adding any members.
 */
using DORLABEX.Util;
using UnityEngine;

namespace DORLABEX.UI
{
    public class UIViewOpenArgs : MonoBehaviour, IViewOpenArgs
    {
    }
}
