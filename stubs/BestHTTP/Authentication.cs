// Stand-in for BestHTTP's Digest authentication types that src/BestHTTP/Authentication needs: a protection space per authority; no Digest handshake is done.
using System;

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes { Unknown, Basic, Digest }

    public sealed class Digest
    {
        private readonly Uri uri;

        public Digest(Uri uri)
        {
            this.uri = uri;
        }

        /// <summary>True when uri is on the same scheme, host and port as the uri this digest was made for.</summary>
        public bool IsUriProtected(Uri uri)
        {
            return string.Equals(this.uri.GetLeftPart(UriPartial.Authority), uri.GetLeftPart(UriPartial.Authority), StringComparison.OrdinalIgnoreCase);
        }
    }
}
