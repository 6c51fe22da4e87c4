// Stand-in for BestHTTP (Tivadar Gy. Nagy) - rest of the library (4 files of it are in src/BestHTTP).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- BestHTTP (Tivadar Gyorgy Nagy, "Best HTTP" Unity asset). Only 4 of its files are in src. ----
namespace BestHTTP
{
    public enum HTTPMethods : byte { Get, Head, Post, Put, Delete, Patch }
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public sealed class HTTPRequest
    {
        public HTTPRequest(Uri uri) => throw new System.NotImplementedException();
        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) => throw new System.NotImplementedException();
        public HTTPRequest(Uri uri, bool isKeepAlive, OnRequestFinishedDelegate callback) => throw new System.NotImplementedException();
        public HTTPRequest(Uri uri, HTTPMethods methodType) => throw new System.NotImplementedException();
        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback) => throw new System.NotImplementedException();
        public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, OnRequestFinishedDelegate callback) => throw new System.NotImplementedException();
        public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnRequestFinishedDelegate callback) => throw new System.NotImplementedException();
        public HTTPRequestStates State { get; }
        public Exception Exception { get; }
        public TimeSpan Timeout { get; set; }
        public TimeSpan ConnectTimeout { get; set; }
        public int MaxRedirects { get; set; }
        public HTTPResponse Response { get; }
        public HTTPRequest Send() => throw new System.NotImplementedException();
        public void Abort() => throw new System.NotImplementedException();
        public void AddField(string fieldName, string value) => throw new System.NotImplementedException();
        public void SetHeader(string name, string value) => throw new System.NotImplementedException();
    }
    public class HTTPResponse
    {
        public string DataAsText { get; }
        public byte[] Data { get; }
        public int StatusCode { get; }
        public string Message { get; }
        public bool IsSuccess { get; }
    }
    public static class HTTPManager
    {
        public static byte MaxConnectionPerServer { get; set; }
        public static TimeSpan MaxConnectionIdleTime { get; set; }
        public static TimeSpan ConnectTimeout { get; set; }
        public static TimeSpan RequestTimeout { get; set; }
        public static bool IsCachingDisabled { get; set; }
        public static bool IsCookiesEnabled { get; set; }
        public static void OnUpdate() => throw new System.NotImplementedException();
        public static void SendRequest(HTTPRequest request) => throw new System.NotImplementedException();
    }
}
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes { Unknown, Basic, Digest }
    public sealed class Digest
    {
        public Digest(Uri uri) => throw new System.NotImplementedException();
        public bool IsUriProtected(Uri uri) => throw new System.NotImplementedException();
    }
}

