/*
 * Outcomes of inserting a receiver: success, pending or duplicated, valued zero to two.
 */
using UnityEngine;

namespace DORLABEX.EventDispacher
{
    public enum InsertReceiverResult
    {
        Success = 0,
        Pending = 1,
        Duplicated = 2
    }
}
