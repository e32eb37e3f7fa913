/*
 * Signals with zero to three arguments: each LazySignal struct creates its SignalReceivers on the
 * first Add, and Emit calls the stored receivers in order. Emit brackets its loop with BeginEmit
 * and EndEmit, and the receiver list counts these nested calls. Receivers added while any Emit on
 * the same signal runs are inserted only when the outermost one ends. Emit on a signal that never
 * had an Add returns at once.
 */
using System;
using System.Collections.Generic;

namespace DORLABEX.EventDispacher
{
    /// <summary>
    /// Receiver list of a signal, made on the first Add. Higher prior runs first, equal priors in
    /// the order added. Receivers added during an Emit wait in a pending list until it ends.
    /// </summary>
    internal sealed class SignalReceivers<THandler> where THandler : Delegate
    {
        /// <summary>
        /// Kept the same length as _priors: _priors[i] is the prior of _handlers[i], and priors
        /// never increase along the list.
        /// </summary>
        private readonly List<THandler> _handlers = new List<THandler>();
        private readonly List<int> _priors = new List<int>();
        /// <summary>
        /// Stays null until an Add arrives during an Emit, and is set back to null when the
        /// outermost Emit ends.
        /// </summary>
        private List<KeyValuePair<THandler, int>> _pending;
        /// <summary>
        /// Depth of Emits in progress; a receiver that emits the same signal raises it to 2.
        /// </summary>
        private int _emitting;

        public InsertReceiverResult Add(THandler handler, int prior)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }
            // Delegates compare equal when they have the same method and target, so adding the
            // same handler twice returns Duplicated. This holds even while the first copy is still
            // pending.
            if (_handlers.Contains(handler) || (_pending != null && _pending.Exists(p => p.Key.Equals(handler))))
            {
                return InsertReceiverResult.Duplicated;
            }
            if (_emitting > 0)
            {
                (_pending ??= new List<KeyValuePair<THandler, int>>()).Add(new KeyValuePair<THandler, int>(handler, prior));
                return InsertReceiverResult.Pending;
            }
            Insert(handler, prior);
            return InsertReceiverResult.Success;
        }

        private void Insert(THandler handler, int prior)
        {
            // Walks back past every entry with a lower prior, so the handler goes after all
            // entries with an equal prior. With priors [5,3,3], prior 3 goes to index 3 and prior
            // 4 goes to index 1.
            var i = _priors.Count;
            while (i > 0 && _priors[i - 1] < prior)
            {
                i--;
            }
            _handlers.Insert(i, handler);
            _priors.Insert(i, prior);
        }

        public int BeginEmit()
        {
            _emitting++;
            // Nothing removes handlers, and adds are deferred while this count is above zero, so
            // the returned count stays valid for the whole Emit loop.
            return _handlers.Count;
        }

        public THandler Get(int index)
        {
            return _handlers[index];
        }

        public void EndEmit()
        {
            // Only the outermost EndEmit flushes; inner ones just unwind the depth.
            if (--_emitting > 0)
            {
                return;
            }
            if (_pending != null)
            {
                var pending = _pending;
                _pending = null;
                foreach (var p in pending)
                {
                    // Pending receivers join in the order they were added, each placed by its
                    // prior as if added now.
                    Insert(p.Key, p.Value);
                }
            }
        }
    }

    /// <summary>
    /// Emit's arguments are optional: a missing one is passed as its type's default.
    /// A struct, so an unassigned field is a working signal: Add on the field itself stores the
    /// receiver list in it. A copy made before the first Add does not share receivers.
    /// </summary>
    public struct LazySignal
    {
        private SignalReceivers<SignalHandler> _receivers;

        public InsertReceiverResult Add(SignalHandler handler, int prior = 0)
        {
            return (_receivers ??= new SignalReceivers<SignalHandler>()).Add(handler, prior);
        }

        public void Emit()
        {
            var r = _receivers;
            if (r == null)
            {
                return;
            }
            // Receivers added by a handler during this loop are held back, so they first run on
            // the next Emit.
            var count = r.BeginEmit();
            try
            {
                for (var i = 0; i < count; i++)
                {
                    r.Get(i)?.Invoke();
                }
            }
            finally
            {
                // Runs even if a receiver throws, so the depth returns to zero. Without it, every
                // later Add would stay pending forever. The exception still skips the remaining
                // receivers.
                r.EndEmit();
            }
        }
    }

    /// <summary>
    /// Same flow as LazySignal, passing arg1 to every receiver.
    /// </summary>
    public struct LazySignal<T1>
    {
        private SignalReceivers<SignalHandler<T1>> _receivers;

        public InsertReceiverResult Add(SignalHandler<T1> handler, int prior = 0)
        {
            return (_receivers ??= new SignalReceivers<SignalHandler<T1>>()).Add(handler, prior);
        }

        public void Emit(T1 arg1 = default)
        {
            var r = _receivers;
            if (r == null)
            {
                return;
            }
            var count = r.BeginEmit();
            try
            {
                for (var i = 0; i < count; i++)
                {
                    r.Get(i)?.Invoke(arg1);
                }
            }
            finally
            {
                r.EndEmit();
            }
        }
    }

    /// <summary>
    /// Same flow, passing both arguments to every receiver.
    /// </summary>
    public struct LazySignal<T1, T2>
    {
        private SignalReceivers<SignalHandler<T1, T2>> _receivers;

        public InsertReceiverResult Add(SignalHandler<T1, T2> handler, int prior = 0)
        {
            return (_receivers ??= new SignalReceivers<SignalHandler<T1, T2>>()).Add(handler, prior);
        }

        public void Emit(T1 arg1 = default, T2 arg2 = default)
        {
            var r = _receivers;
            if (r == null)
            {
                return;
            }
            var count = r.BeginEmit();
            try
            {
                for (var i = 0; i < count; i++)
                {
                    r.Get(i)?.Invoke(arg1, arg2);
                }
            }
            finally
            {
                r.EndEmit();
            }
        }
    }

    /// <summary>
    /// Same flow, passing all three arguments to every receiver.
    /// </summary>
    public struct LazySignal<T1, T2, T3>
    {
        private SignalReceivers<SignalHandler<T1, T2, T3>> _receivers;

        public InsertReceiverResult Add(SignalHandler<T1, T2, T3> handler, int prior = 0)
        {
            return (_receivers ??= new SignalReceivers<SignalHandler<T1, T2, T3>>()).Add(handler, prior);
        }

        public void Emit(T1 arg1 = default, T2 arg2 = default, T3 arg3 = default)
        {
            var r = _receivers;
            if (r == null)
            {
                return;
            }
            var count = r.BeginEmit();
            try
            {
                for (var i = 0; i < count; i++)
                {
                    r.Get(i)?.Invoke(arg1, arg2, arg3);
                }
            }
            finally
            {
                r.EndEmit();
            }
        }
    }
}
