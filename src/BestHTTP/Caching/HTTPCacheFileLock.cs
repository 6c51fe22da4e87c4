/*
 * Hands out one shared lock object per cache Uri, created on first request, so callers that lock
 * on it serialise their access to the same cache entry.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP.Caching
{
    internal sealed class HTTPCacheFileLock
    {
        /// <summary>
        /// HTTP cache entity (file) level locking.
        /// </summary>
        static Dictionary<Uri, object> FileLocks = new Dictionary<Uri, object>();
        /// <summary>
        /// Sync object to access to FileLocks Dictionary.
        /// </summary>
        static object SyncRoot = new object();

        internal static object Acquire(Uri uri)
        {
            lock (SyncRoot)
            {
                object lockObj;
                // Concurrent Acquire calls for the same Uri get the same object, because the
                // lookup and the insert both happen under SyncRoot.
                if (!FileLocks.TryGetValue(uri, out lockObj))
                    FileLocks.Add(uri, lockObj = new object());

                return lockObj;
            }
        }

        internal static void Remove(Uri uri)
        {
            lock (SyncRoot)
                if (FileLocks.ContainsKey(uri))
                    FileLocks.Remove(uri);
        }

        internal static void Clear()
        {
            lock (SyncRoot)
                FileLocks.Clear();
        }
    }
}
