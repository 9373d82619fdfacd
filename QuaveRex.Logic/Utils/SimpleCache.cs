/*
 * Keeps objects in memory under string keys, with every read and write made while holding one
 * private lock, so concurrent calls run one at a time. Values are stored as object and cast back
 * by Get<T>. Entries are never overwritten or expired; they leave only through Remove or Clear.
 */
using QuaveRex.Infrastructure.Logic.Utils;
using System;
using System.Collections.Generic;

namespace QuaveRex.Logic.Utils
{
    public class SimpleCache : ISimpleCache
    {
        private readonly Dictionary<string, object> _cachedObjects;
        private readonly object _lockObject;

        public SimpleCache()
        {
            _cachedObjects = new Dictionary<string, object>();
            _lockObject = new object();
        }

        public bool Contains(string key)
        {
            lock (_lockObject)
            {
                return _cachedObjects.ContainsKey(key);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a missing key and InvalidCastException if T doesn't
        /// match the stored type; Contains followed by Get takes the lock twice, so an entry can be
        /// removed in between.
        /// </summary>
        public T Get<T>(string key)
        {
            lock (_lockObject)
            {
                if (_cachedObjects.ContainsKey(key))
                {
                    return (T)_cachedObjects[key];
                }
                throw new KeyNotFoundException("Key doesn't exist in cache.");
            }
        }

        /// <summary>
        /// Rejects duplicates instead of replacing them; call Remove first to change a value.
        /// </summary>
        public void Add(string key, object value)
        {
            lock (_lockObject)
            {
                if (_cachedObjects.ContainsKey(key))
                {
                    throw new ArgumentException("An element with the same key already exists in cache.");
                }

                _cachedObjects.Add(key, value);
            }
        }

        /// <summary>
        /// A missing key is ignored.
        /// </summary>
        public void Remove(string key)
        {
            lock (_lockObject)
            {
                _cachedObjects.Remove(key);
            }
        }

        public void Clear()
        {
            lock (_lockObject)
            {
                _cachedObjects.Clear();
            }
        }
    }
}
