/*
 * Caches one value per key, produced on first request by the creator function. Get reads without a
 * lock from a dictionary that is never changed once it is published. AddValue builds a copied
 * dictionary under the lock and swaps the reference, so readers never see a dictionary in the
 * middle of a change.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private readonly object _lock = new object();
        private Dictionary<TKey, TValue> _store;
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");
            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
                return AddValue(key);

            TValue value;
            if (!_store.TryGetValue(key, out value))
                return AddValue(key);

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads may both build a value for one
            // key; only the first stored value is kept and returned to both.
            TValue value = _creator(key);
            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    // double check locking
                    TValue value2;
                    if (_store.TryGetValue(key, out value2))
                        return value2;

                    // Copy-on-write: adding a key costs a full copy, which keeps the lock-free
                    // reads in Get valid.
                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = value;

                    _store = newStore;
                }
                return value;
            }
        }
    }
}
