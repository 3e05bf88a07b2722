// Stand-in for ShareSDK (cn.sharesdk.unity3d): keeps the app key and platform settings, shares by printing "[service] share <platform> <content>" and calls the result handler back with success; nothing leaves the machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { SinaWeibo, QQ, WeChat, WeChatMoments, WeChatFavorites }
    public enum ResponseState { Success, Fail, Cancel }
    public enum ShareType { Image }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        static readonly Dictionary<PlatformType, Hashtable> s_Platforms = new Dictionary<PlatformType, Hashtable>();
        static string s_CallbackObject;

        public static void setCallbackObjectName(string name) { s_CallbackObject = name; }
        public static void open(string appKey) { Console.WriteLine("[service] share open " + appKey + " callback " + s_CallbackObject); }
        public static void setPlatformConfig(PlatformType type, Hashtable config) { s_Platforms[type] = config; }

        /// <summary>The shared content comes back as the share info, with the platform's settings.</summary>
        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            Console.WriteLine("[service] share " + type + " " + MiniJson.jsonEncode(content));
            var info = new Hashtable(content);
            Hashtable config;
            if (s_Platforms.TryGetValue(type, out config)) info["platform_config"] = config;
            if (resultHandler != null) resultHandler(ResponseState.Success, type, info, null, true);
        }
    }

    public static class MiniJson
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string jsonEncode(object json) { return JsonSerializer.Serialize(json, s_Options); }
    }
}
