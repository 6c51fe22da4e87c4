// Stand-in for BestHTTP's request API: sends real HTTP through System.Net.Http in the background and hands the finished callback to HTTPManager.OnUpdate on the main loop.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BestHTTP
{
    /// <summary>
    /// Send marks a request Processing and runs it on a thread-pool task through HttpClient, with a
    /// fresh handler per request built from HTTPManager's static settings and its shared cookie
    /// container. The response, or a TimedOut, ConnectionTimedOut or Error state, is parked on
    /// HTTPManager's concurrent queue. The request's State and its callback change only when
    /// OnUpdate drains that queue, so a caller that never calls OnUpdate never hears back. Only GET
    /// and HEAD exist here, unlike BestHTTP, which also sends POST, PUT and other methods.
    /// </summary>
    public enum HTTPMethods : byte { Get, Head }

    public enum HTTPRequestStates { Initial, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public sealed class HTTPRequest
    {
        private readonly Uri uri;
        private readonly HTTPMethods methodType;
        private readonly bool isKeepAlive;
        private readonly OnRequestFinishedDelegate callback;
        private HTTPRequestStates finishedState;
        private HTTPResponse finishedResponse;

        public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.methodType = methodType;
            this.isKeepAlive = isKeepAlive;
            this.callback = callback;
            State = HTTPRequestStates.Initial;
            Timeout = HTTPManager.RequestTimeout;
            MaxRedirects = 10;
        }

        public HTTPRequestStates State { get; private set; }
        public Exception Exception { get; private set; }
        /// <summary>How long the request may take once the connection is made.</summary>
        public TimeSpan Timeout { get; set; }
        public int MaxRedirects { get; set; }
        /// <summary>Any object the caller keeps with the request, handed back with it to the callback.</summary>
        public object Tag { get; set; }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            System.Threading.Tasks.Task.Run(Run);
            return this;
        }

        private async System.Threading.Tasks.Task Run()
        {
            TimeSpan timeout = Timeout;
            using (var requestTimer = new CancellationTokenSource())
            {
                var handler = new SocketsHttpHandler
                {
                    UseProxy = false,
                    AllowAutoRedirect = MaxRedirects > 0,
                    UseCookies = HTTPManager.IsCookiesEnabled,
                    CookieContainer = HTTPManager.Cookies,
                    ConnectTimeout = HTTPManager.ConnectTimeout,
                    MaxConnectionsPerServer = Math.Max(1, (int)HTTPManager.MaxConnectionPerServer),
                    PooledConnectionIdleTimeout = HTTPManager.MaxConnectionIdleTime,
                };
                if (MaxRedirects > 0)
                    handler.MaxAutomaticRedirections = MaxRedirects;
                // The request's own Timeout starts once the connection is made; until then ConnectTimeout rules.
                handler.ConnectCallback = async (context, token) =>
                {
                    var socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                    try
                    {
                        await socket.ConnectAsync(context.DnsEndPoint, token);
                    }
                    catch
                    {
                        socket.Dispose();
                        throw;
                    }
                    requestTimer.CancelAfter(timeout);
                    return new NetworkStream(socket, true);
                };
                try
                {
                    using (var client = new HttpClient(handler))
                    using (var message = new HttpRequestMessage(methodType == HTTPMethods.Head ? HttpMethod.Head : HttpMethod.Get, uri))
                    {
                        client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                        message.Headers.ConnectionClose = !isKeepAlive;
                        message.Headers.TryAddWithoutValidation("Cache-Control", "no-cache");
                        using (HttpResponseMessage answer = await client.SendAsync(message, requestTimer.Token))
                        {
                            byte[] data = await answer.Content.ReadAsByteArrayAsync(requestTimer.Token);
                            Finish(HTTPRequestStates.Finished, new HTTPResponse((int)answer.StatusCode, data), null);
                        }
                    }
                }
                catch (OperationCanceledException ex) when (requestTimer.IsCancellationRequested)
                {
                    Finish(HTTPRequestStates.TimedOut, null, ex);
                }
                catch (Exception ex) when (ex is OperationCanceledException || ex is TimeoutException || ex.InnerException is TimeoutException)
                {
                    Finish(HTTPRequestStates.ConnectionTimedOut, null, ex);
                }
                catch (Exception ex)
                {
                    Finish(HTTPRequestStates.Error, null, ex);
                }
            }
        }

        private void Finish(HTTPRequestStates state, HTTPResponse response, Exception exception)
        {
            finishedState = state;
            finishedResponse = response;
            if (state == HTTPRequestStates.Error)
                Exception = exception;
            HTTPManager.Finished.Enqueue(this);
        }

        // Called by HTTPManager.OnUpdate on the main loop.
        internal void CallCallback()
        {
            State = finishedState;
            if (callback != null)
                callback(this, finishedResponse);
        }
    }

    public class HTTPResponse
    {
        private readonly byte[] data;

        internal HTTPResponse(int statusCode, byte[] data)
        {
            StatusCode = statusCode;
            this.data = data;
        }

        public int StatusCode { get; private set; }

        /// <summary>True for a 2xx status.</summary>
        public bool IsSuccess
        {
            // A 304 counts as a failure here, unlike BestHTTP, whose IsSuccess also accepts 304.
            get { return StatusCode >= 200 && StatusCode < 300; }
        }

        public string DataAsText
        {
            get { return Encoding.UTF8.GetString(data); }
        }
    }

    public static class HTTPManager
    {
        internal static readonly ConcurrentQueue<HTTPRequest> Finished = new ConcurrentQueue<HTTPRequest>();
        internal static readonly CookieContainer Cookies = new CookieContainer();

        static HTTPManager()
        {
            MaxConnectionPerServer = 4;
            MaxConnectionIdleTime = TimeSpan.FromSeconds(120);
            ConnectTimeout = TimeSpan.FromSeconds(20);
            RequestTimeout = TimeSpan.FromSeconds(60);
            IsCookiesEnabled = true;
        }

        public static byte MaxConnectionPerServer { get; set; }
        public static TimeSpan MaxConnectionIdleTime { get; set; }
        public static TimeSpan ConnectTimeout { get; set; }
        public static TimeSpan RequestTimeout { get; set; }
        /// <summary>Nothing is cached here; requests always go out with "Cache-Control: no-cache".</summary>
        public static bool IsCachingDisabled { get; set; }
        public static bool IsCookiesEnabled { get; set; }

        /// <summary>Delivers the callbacks of the requests that have finished since the last call.</summary>
        public static void OnUpdate()
        {
            HTTPRequest request;
            while (Finished.TryDequeue(out request))
                request.CallCallback();
        }
    }
}
