/*
 * Declares value kinds from none to a raw object, numbered zero to eleven, and a generic callback
 * that receives a new value.
 */
using UnityEngine;

namespace DORLABEX.Cheating
{
    public enum CCValueType
    {
        vtNone = 0,
        vtStr = 1,
        vtInt32 = 2,
        vtInt64 = 3,
        vtUint64 = 4,
        vtBoolean = 5,
        vtFloat = 6,
        vtColor = 7,
        vtVec3 = 8,
        vtDateTime = 9,
        vtDecimal = 10,
        vtRawObject = 11
    }

    public delegate void OnValueChange<T>(T newValue);
}
