namespace QuaveRex.Infrastructure.Logic.Utils
{
    /// <summary>
    /// Values go in as object and come back through Get&lt;T&gt;, so callers must ask for the type
    /// that was stored. This contract does not fix what Get returns for an absent key or what Add
    /// does with a duplicate, so check Contains first.
    /// </summary>
    public interface ISimpleCache
    {
        /// <summary>
        /// Determines whether the cache contains a specified key.
        /// </summary>
        /// <param name="key">The key to locate in the cache.</param>
        /// <returns>true if the cache contains a cache entry with the specified key; otherwise, false.</returns>
        bool Contains(string key);

        /// <summary>
        /// Gets the value for a key.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="key">The key of the value.</param>
        T Get<T>(string key);

        /// <summary>
        /// Adds the specified key and value.
        /// </summary>
        /// <param name="key">A unique identifier for the cache entry to add.</param>
        /// <param name="value">The data for the cache entry.</param>
        void Add(string key, object value);

        /// <summary>
        /// Removes the entry with the specified key.
        /// </summary>
        /// <param name="key">The key of the entry to remove.</param>
        void Remove(string key);

        /// <summary>
        /// Removes all elements from the cache.
        /// </summary>
        void Clear();
    }
}
