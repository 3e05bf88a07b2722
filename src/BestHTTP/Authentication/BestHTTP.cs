/*
 * Gathers the library's shared enums, delegate signatures and small interfaces for authentication,
 * zlib compression, plain HTTP, forms, logging, Server-Sent Events, SignalR, Socket.IO, statistics
 * and WebSocket, each in its own namespace. Nothing here holds state or runs logic; the types only
 * fix values and call shapes that other code implements or invokes. Several names repeat across
 * namespaces, such as OnErrorDelegate, IJsonEncoder and TransportTypes, so the namespace in scope
 * decides which type a reference binds to.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Zero, so a default-initialized field of this type reads Unknown rather than Basic.
        /// </summary>
        Unknown = 0,
        Basic,
        Digest
    }
}

namespace BestHTTP.Decompression.Zlib
{
    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish
    }

    public enum CompressionStrategy
    {
        /// <summary>
        /// The numbers are explicit, so reordering these members keeps their values.
        /// </summary>
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }

    /// <summary>
    /// Declared without an access modifier, so this enum and the two below it are internal to the
    /// assembly.
    /// </summary>
    enum BlockState
    {
        NeedMore = 0,
        BlockDone,
        FinishStarted,
        FinishDone
    }

    enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }

    enum ZlibStreamFlavor
    {
        /// <summary>
        /// Explicit, distinct numbers; any cast between these members and integers depends on
        /// exactly these values.
        /// </summary>
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }

    public enum CompressionMode { Compress, Decompress }
}

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}

namespace BestHTTP
{
    /// <summary>
    /// Stored as a byte; Get is 0 and each later member counts up by one, so Patch is 5.
    /// </summary>
    public enum HTTPMethods : byte { Get = 0, Head, Post, Put, Delete, Patch }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    /// <summary>
    /// Download progress carries int counts while upload progress carries long counts, so handlers
    /// for the two are not interchangeable.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

    /// <summary>
    /// No access modifier, so this delegate is internal, unlike the public ones around it.
    /// </summary>
    delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }

    public interface IProtocol
    {
        void HandleEvents();
        bool IsClosed { get; }
    }

    /// <summary>
    /// Returns bool, so the handler hands a yes-or-no result back to the code that raises it for
    /// redirectUri.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage { Automatic, UrlEncoded, Multipart, Unity }
}

namespace BestHTTP.Logger
{
    /// <summary>
    /// Byte values rise in declaration order from All = 0 to None = 5, so any ordered comparison
    /// between levels follows this list.
    /// </summary>
    public enum Loglevels : byte { All = 0, Information, Warning, Error, Exception, None }
}

namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Backed by int; Initial is 0 and Closed is 5.
    /// </summary>
    public enum States : int { Initial, Connecting, Open, Retrying, Closing, Closed }

    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
    public delegate void OnEventDelegate(EventSource eventSource, Message message);
    /// <summary>
    /// Same name as the SignalR OnErrorDelegate below, but this one takes an EventSource; qualify
    /// the name where both namespaces are imported.
    /// </summary>
    public delegate void OnErrorDelegate(EventSource eventSource, string error);
    /// <summary>
    /// The only delegate in this group that returns a value, a bool passed back to the invoking
    /// code.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
}

namespace BestHTTP.SignalR
{
    public enum TransportTypes { WebSocket, ServerSentEvents, LongPoll }
    public enum RequestTypes { Negotiate, Connect, Start, Poll, Send, Reconnect, Abort, Ping }
    public enum ConnectionStates { Initial, Authenticating, Negotiating, Connecting, Connected, Reconnecting, Closed }
    public enum MessageTypes { KeepAlive, Data, Multiple, Result, Failure, MethodCall, Progress }
    /// <summary>
    /// Byte-backed, with Protocol_2_0 as 0 and Protocol_2_2 as 2.
    /// </summary>
    public enum ProtocolVersions : byte { Protocol_2_0, Protocol_2_1, Protocol_2_2 }

    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
    public delegate void OnConnectedDelegate(Connection connection);
    public delegate void OnErrorDelegate(Connection connection, string error);
    public delegate void OnClosedDelegate(Connection connection);
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
}

namespace BestHTTP.SignalR.Authentication
{
    public interface IAuthenticationProvider
    {
        event OnAuthenticationSuccededDelegate OnAuthenticationSucceded;
        event OnAuthenticationFailedDelegate OnAuthenticationFailed;

        bool IsPreAuthRequired { get; }

        void StartAuthentication();
        void PrepareRequest(HTTPRequest request, RequestTypes type);
    }

    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);
}

namespace BestHTTP.SignalR.Hubs
{
    public interface IHub
    {
        Connection Connection { get; set; }

        bool Call(Messages.ClientMessage msg);
        bool HasSentMessageId(ulong id);
        void Close();
        void OnMethod(Messages.MethodCallMessage msg);
        void OnMessage(Messages.IServerMessage msg);
    }

    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
    public delegate void OnMethodCallCallbackDelegate(Hub hub, Messages.MethodCallMessage methodCall);
    public delegate void OnMethodFailedDelegate(Hub hub, Messages.ClientMessage originalMessage, Messages.FailureMessage error);
    public delegate void OnMethodProgressDelegate(Hub hub, Messages.ClientMessage originialMessage, Messages.ProgressMessage progress);
    public delegate void OnMethodResultDelegate(Hub hub, Messages.ClientMessage originalMessage, Messages.ResultMessage result);
}

namespace BestHTTP.SignalR.JsonEncoders
{
    /// <summary>
    /// Decodes to a string-keyed dictionary, whereas the Socket.IO IJsonEncoder below decodes to a
    /// list; the two are distinct interfaces.
    /// </summary>
    public interface IJsonEncoder
    {
        string Encode(object obj);
        IDictionary<string, object> DecodeMessage(string json);
    }
}

namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage { ulong InvocationId { get; } }

    public interface IServerMessage { MessageTypes Type { get; } void Parse(object data); }
}

namespace BestHTTP.SignalR.Transports
{
    public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}

namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors { UnknownTransport, UnknownSid, BadHandshakeMethod, BadRequest, Internal, User, Custom }
}

namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
    /// <summary>
    /// Same parameters as SocketIOCallback, yet a distinct delegate type, so one cannot be assigned
    /// to the other without wrapping.
    /// </summary>
    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO.JsonEncoders
{
    public interface IJsonEncoder
    {
        List<object> Decode(string json);
        string Encode(List<object> obj);
    }
}

namespace BestHTTP.SocketIO.Transports
{
    /// <summary>
    /// Int-backed; Connecting is 0 and Paused, the last member, is 4.
    /// </summary>
    public enum TransportStates : int { Connecting, Opening, Open, Closed, Paused }
    public enum TransportTypes : int { Polling, WebSocket }
}

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Bits 1, 2 and 4 combine with OR, e.g. Connections | Cookies is 5; All is 255, which sets
    /// every bit of the byte.
    /// </summary>
    [System.FlagsAttribute]
    public enum StatisticsQueryFlags : byte { Connections = 1, Cache = 2, Cookies = 4, All = 255 }
}

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, Frames.WebSocketFrameReader frame);
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);
}

namespace BestHTTP.WebSocket.Extensions
{
    public interface IExtension
    {
        void AddNegotiation(HTTPRequest request);
        bool ParseNegotiation(WebSocketResponse resp);
        byte GetFrameHeader(Frames.WebSocketFrame writer, byte inFlag);
        byte[] Encode(Frames.WebSocketFrame writer);
        byte[] Decode(byte header, byte[] data);
    }
}

namespace BestHTTP.WebSocket.Frames
{
    public interface IWebSocketFrameWriter { WebSocketFrameTypes Type { get; } byte[] Get(); }
}
