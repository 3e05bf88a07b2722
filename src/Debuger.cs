/*
 * Forwards messages to Unity's Debug at three levels only while EnableLog is true; setting it
 * false silences every call at once.
 */
using UnityEngine;

/// <summary>
/// 日志开关：EnableLog 为 false 时不输出日志
/// </summary>
public static class Debuger
{
    public static bool EnableLog = true;

    public static void Log(object message)
    {
        if (EnableLog)
            Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        if (EnableLog)
            Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        if (EnableLog)
            Debug.LogError(message);
    }
}
