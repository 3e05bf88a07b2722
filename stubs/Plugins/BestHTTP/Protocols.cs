// Stand-in for BestHTTP's SignalR, Server-Sent Events, Socket.IO and WebSocket types: src/BestHTTP names them in delegates and interfaces, nothing calls them, so they are empty.
namespace BestHTTP
{
    public class ConnectionBase { }
}

namespace BestHTTP.ServerSentEvents
{
    public class EventSource { }
    public class Message { }
}

namespace BestHTTP.SignalR
{
    public class Connection { }
}

namespace BestHTTP.SignalR.Hubs
{
    public class Hub { }
}

namespace BestHTTP.SignalR.Messages
{
    public class ClientMessage { }
    public class MethodCallMessage { }
    public class FailureMessage { }
    public class ProgressMessage { }
    public class ResultMessage { }
}

namespace BestHTTP.SignalR.Transports
{
    public enum TransportStates { }
    public class TransportBase { }
}

namespace BestHTTP.SocketIO
{
    public class Socket { }
    public class Packet { }
}

namespace BestHTTP.WebSocket
{
    public class WebSocket { }
    public class WebSocketResponse { }
}

namespace BestHTTP.WebSocket.Frames
{
    public enum WebSocketFrameTypes { }
    public class WebSocketFrame { }
    public class WebSocketFrameReader { }
}
