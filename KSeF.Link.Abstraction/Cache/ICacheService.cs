using KSeF.Link.Abstraction.KSeF.Models.Responses;
using System;
using System.Threading.Tasks;

namespace KSeF.Link.Abstraction.Cache
{
    /// <summary>
    /// Cache contract keyed by a parameter object: T must be a class with a parameterless
    /// constructor, and V carries the key and lifetime for one cached T.
    /// </summary>
    public interface ICacheService<T, V> where T : class, new() where V : IValueParams<T>
    {
        /// <summary>
        /// Gets and Create Cached.
        /// </summary>
        /// <param name="valueParams"></param>
        /// <returns></returns>
        Task<T> GetCachedAsync(V valueParams);

        /// <summary>
        /// Update Cached.
        /// </summary>
        /// <param name="valueParams"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        Task UpdateCachedAsync(V valueParams, T value);

        /// <summary>
        /// Remove Cached.
        /// </summary>
        /// <param name="valueParams"></param>
        /// <returns></returns>
        Task RemoveCachedAsync(V valueParams);
    }

    /// <summary>
    /// Supplies what a cache needs per entry; the T parameter ties a parameter type to the value
    /// type it caches.
    /// </summary>
    public interface IValueParams<T> where T : class, new()
    {
        string CacheKey { get; }

        /// <summary>
        /// Lifetime of the cached value; how it is applied is left to the implementation.
        /// </summary>
        TimeSpan CacheExpiration { get; }
    }
}
