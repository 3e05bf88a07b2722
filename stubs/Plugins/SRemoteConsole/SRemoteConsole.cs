// Stand-in for the SRemoteConsole plugin: a TCP log client that sends the app's log lines to the host and port it is given and passes the host's replies and its own connection news to delegateOnNetworkMessage on the main thread.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using UnityEngine;

namespace SPlugins
{
    public static class SRemoteConsole
    {
        public delegate void OnNetworkMessage(LogType logType, string message);

        public static OnNetworkMessage delegateOnNetworkMessage;

        static Channel<string> s_Lines;
        static readonly ConcurrentQueue<Tuple<LogType, string>> s_Inbox = new ConcurrentQueue<Tuple<LogType, string>>();
        static GameObject s_Runner;

        /// <summary>Connects in the background; lines logged meanwhile wait. With nobody listening the lines are dropped.</summary>
        public static void StartClient(string host, int port)
        {
            ShoutDown();
            var lines = Channel.CreateUnbounded<string>();
            s_Lines = lines;
            if (s_Runner == null)
            {
                s_Runner = new GameObject("SRemoteConsole");
                s_Runner.AddComponent<SRemoteConsoleRunner>();
                UnityEngine.Object.DontDestroyOnLoad(s_Runner);
            }
            Task.Run(() => Send(host, port, lines));
        }

        public static void RegisterUnityDebugLogCallback()
        {
            Application.logMessageReceived -= OnLog;
            Application.logMessageReceived += OnLog;
        }

        /// <summary>Stops taking lines; those already taken are still sent, then the connection closes.</summary>
        public static void ShoutDown()
        {
            Application.logMessageReceived -= OnLog;
            if (s_Lines != null) s_Lines.Writer.TryComplete();
            s_Lines = null;
        }

        static void OnLog(string condition, string stackTrace, LogType type)
        {
            Channel<string> lines = s_Lines;
            if (lines != null) lines.Writer.TryWrite("[" + type + "] " + condition);
        }

        static async Task Send(string host, int port, Channel<string> lines)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
                        await client.ConnectAsync(host, port, timeout.Token);
                    s_Inbox.Enqueue(Tuple.Create(LogType.Log, "connected to " + host + ":" + port));
                    NetworkStream stream = client.GetStream();
                    Task replies = Task.Run(() => Receive(stream));
                    await foreach (string line in lines.Reader.ReadAllAsync())
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
                        await stream.WriteAsync(bytes, 0, bytes.Length);
                    }
                }
                s_Inbox.Enqueue(Tuple.Create(LogType.Log, "closed " + host + ":" + port));
            }
            catch (Exception e)
            {
                lines.Writer.TryComplete();
                s_Inbox.Enqueue(Tuple.Create(LogType.Warning, "remote console " + host + ":" + port + ": " + e.Message));
            }
        }

        static async Task Receive(NetworkStream stream)
        {
            try
            {
                var reader = new StreamReader(stream, Encoding.UTF8);
                string line;
                while ((line = await reader.ReadLineAsync()) != null) s_Inbox.Enqueue(Tuple.Create(LogType.Log, line));
            }
            catch (Exception) { }
        }

        internal static void Deliver()
        {
            Tuple<LogType, string> message;
            while (s_Inbox.TryDequeue(out message))
                if (delegateOnNetworkMessage != null) delegateOnNetworkMessage(message.Item1, message.Item2);
        }
    }

    class SRemoteConsoleRunner : MonoBehaviour
    {
        void Update() { SRemoteConsole.Deliver(); }
    }
}
