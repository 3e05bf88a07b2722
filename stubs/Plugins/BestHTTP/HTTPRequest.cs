// Stand-in for BestHTTP: HTTPRequest/HTTPResponse over HttpClient (which follows HTTP_PROXY); a request is an IEnumerator that runs until it has finished, and its callback is called from the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPRequestStates { Initial, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public static class HTTPManager
    {
        static HttpClient s_Client;
        static readonly List<HTTPRequest> s_Running = new List<HTTPRequest>();
        static GameObject s_Runner;

        /// <summary>Connections opened at once to one server; read when the first request is sent.</summary>
        public static byte MaxConnectionPerServer { get; set; } = 4;

        internal static HttpClient Client
        {
            get
            {
                if (s_Client == null)
                {
                    var handler = new SocketsHttpHandler { MaxConnectionsPerServer = Math.Max(1, (int)MaxConnectionPerServer), ConnectTimeout = TimeSpan.FromSeconds(20) };
                    s_Client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(60) };
                }
                return s_Client;
            }
        }

        // Sent requests are finished on the main thread, by the hidden runner's Update or by the request's MoveNext.
        internal static void Track(HTTPRequest request)
        {
            if (s_Runner == null)
            {
                s_Runner = new GameObject("HTTPManager");
                s_Runner.AddComponent<HTTPRunner>();
                UnityEngine.Object.DontDestroyOnLoad(s_Runner);
            }
            s_Running.Add(request);
        }

        internal static void FinishDone()
        {
            foreach (HTTPRequest r in s_Running.ToArray()) if (r.IsDone) r.Finish();
        }

        internal static void Untrack(HTTPRequest request) { s_Running.Remove(request); }
    }

    class HTTPRunner : MonoBehaviour
    {
        void Update() { HTTPManager.FinishDone(); }
    }

    public class HTTPRequest : IEnumerator
    {
        readonly HTTPMethods m_Method;
        readonly OnRequestFinishedDelegate m_Callback;
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        volatile bool m_Done;
        bool m_Finished;
        HTTPResponse m_Response;
        HTTPRequestStates m_Result;
        string m_Error;

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null) { }
        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            m_Method = methodType;
            m_Callback = callback;
        }

        public Uri Uri { get; private set; }
        public object Tag { get; set; }
        /// <summary>Nothing is cached here, so every request goes to the server.</summary>
        public bool DisableCache { get; set; }
        public HTTPRequestStates State { get; private set; }
        /// <summary>null until finished, and when no answer came (connection failed, timed out).</summary>
        public HTTPResponse Response { get; private set; }

        /// <summary>Adds a form field; the fields go as an urlencoded body.</summary>
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public HTTPRequest Send()
        {
            if (State != HTTPRequestStates.Initial) return this;
            State = HTTPRequestStates.Processing;
            HTTPManager.Track(this);
            Task.Run(Fetch);
            return this;
        }

        async Task Fetch()
        {
            var message = new HttpRequestMessage(new HttpMethod(m_Method.ToString().ToUpperInvariant()), Uri);
            if (m_Fields.Count > 0) message.Content = new FormUrlEncodedContent(m_Fields);
            try
            {
                using (HttpResponseMessage answer = await HTTPManager.Client.SendAsync(message))
                {
                    byte[] data = await answer.Content.ReadAsByteArrayAsync();
                    m_Response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase ?? "", data);
                    m_Result = HTTPRequestStates.Finished;
                }
            }
            catch (TaskCanceledException) { m_Result = HTTPRequestStates.TimedOut; }
            catch (Exception e)
            {
                m_Result = HTTPRequestStates.Error;
                m_Error = (e.InnerException ?? e).Message;
            }
            m_Done = true;
        }

        internal bool IsDone { get { return m_Done; } }

        // Publishes the result and calls the callback, once, on the main thread.
        internal void Finish()
        {
            if (m_Finished) return;
            m_Finished = true;
            HTTPManager.Untrack(this);
            Response = m_Response;
            State = m_Result;
            if (m_Error != null) Debug.LogWarning("HTTPRequest " + Uri + ": " + m_Error);
            if (m_Callback != null)
            {
                try { m_Callback(this, Response); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Yieldable: the coroutine waits frame by frame until the request has finished.
        public object Current { get { return null; } }
        public bool MoveNext()
        {
            if (!m_Done) return true;
            Finish();
            return false;
        }
        public void Reset() { }
    }

    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }
        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }
        public bool IsSuccess { get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; } }
        /// <summary>Nothing is cached here.</summary>
        public bool IsFromCache { get { return false; } }
    }
}
