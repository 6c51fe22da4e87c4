using System;

namespace BestHTTP.Caching
{
    /// <summary>
    /// Both limits are fixed at construction.
    /// </summary>
    public sealed class HTTPCacheMaintananceParams
    {
        /// <summary>
        /// Delete cache entities accessed more than this value.
        /// </summary>
        public TimeSpan DeleteOlder { get; private set; }

        /// <summary>
        /// Maximum allawed cache size in bytes.
        /// </summary>
        public UInt64 MaxCacheSize { get; private set; }

        public HTTPCacheMaintananceParams(TimeSpan deleteOlder, UInt64 maxCacheSize)
        {
            this.DeleteOlder = deleteOlder;
            this.MaxCacheSize = maxCacheSize;
        }
    }
}
