using System;
using System.Collections.Generic;

namespace BestHTTP.Authentication
{
    /// <summary>
    /// Store Digest entities per authority. 
    /// </summary>
    internal static class DigestStore
    {
        /// <summary>
        /// Keyed by host only, so different ports or schemes on one host share a single Digest.
        /// </summary>
        private static Dictionary<string, Digest> Digests = new Dictionary<string, Digest>();
        private static object Locker = new object();

        /// <summary>
        /// Returns null both when nothing is stored and when the stored digest does not protect
        /// this uri.
        /// </summary>
        public static Digest Get(Uri uri)
        {
            lock (Locker)
            {
                // find the already stored digest
                Digest digest = null;
                bool digestFound = Digests.TryGetValue(uri.Host, out digest);

                // either we don't have it, or it isn't an ancestor uri, start a new protection session(entry in noncecount table)
                if (digestFound && !digest.IsUriProtected(uri))
                {
                    return null;
                }

                return digest;
            }
        }

        /// <summary>
        /// Unlike Get, this does not check IsUriProtected and returns any existing entry for the
        /// host.
        /// </summary>
        public static Digest GetOrCreate(Uri uri)
        {
            lock (Locker)
            {
                Digest digest = null;
                if (!Digests.TryGetValue(uri.Host, out digest))
                    Digests.Add(uri.Host, digest = new Digest(uri));
                return digest;
            }
        }

        public static void Remove(Uri uri)
        {
            lock (Locker)
            {
                // finally remove it
                Digests.Remove(uri.Host);
            }
        }
    }
}
