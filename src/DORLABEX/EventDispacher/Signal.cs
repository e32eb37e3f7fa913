/*
 * Declares void signal handler delegates taking from zero to six generic arguments, so each signal
 * can use the handler shape matching its argument count.
 */
using UnityEngine;

namespace DORLABEX.EventDispacher
{
    public delegate void SignalHandler();
    public delegate void SignalHandler<T>(T arg);
    public delegate void SignalHandler<T1, T2>(T1 arg1, T2 arg2);
    public delegate void SignalHandler<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
    public delegate void SignalHandler<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
    public delegate void SignalHandler<T1, T2, T3, T4, T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
    public delegate void SignalHandler<T1, T2, T3, T4, T5, T6>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6);
}
