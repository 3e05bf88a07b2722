/*
 * On Awake, connects a remote console client to the serialized host and port and forwards Unity's
 * debug log to it. Each network message received is appended to _systemMessageList, and the client
 * is shut down when the component is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoteDebug : MonoBehaviour
{
    //服务器端的ip 端口
    [SerializeField]
    public string hostIPAddress = "203.0.113.10";
    [SerializeField]
    public int port = 27889;

    private List<string> _systemMessageList = new List<string>();

    void Awake()
    {
        SPlugins.SRemoteConsole.StartClient(hostIPAddress, port);
        SPlugins.SRemoteConsole.RegisterUnityDebugLogCallback();
        SPlugins.SRemoteConsole.delegateOnNetworkMessage = HandleOnSystemMessage;
    }

    void Start()
    {
        StaticFunctionList.sendViewInfoToServer();
    }

    void Update()
    {
    }

    void HandleOnSystemMessage(LogType logType_, string message_)
    {
        // Messages are stored without their log type, and nothing shown here removes them, so the
        // list only grows.
        _systemMessageList.Add(message_);
    }

    void OnDestroy()
    {
        SPlugins.SRemoteConsole.ShoutDown();
    }
}
