// Stand-in for the Umeng analytics SDK: keeps the app key and channel and prints each report as a "[service] umeng ..." line; nothing leaves the machine.
using System;

namespace Umeng
{
    public class Analytics
    {
        public static string AppKey { get; private set; }
        public static string ChannelId { get; private set; }

        protected static void Report(string what) { Console.WriteLine("[service] umeng " + what); }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AppKey = appKey;
            ChannelId = channelId;
            Report("start " + appKey + " " + channelId);
        }
        public static void SetLogEnabled(bool value) { Report("log " + (value ? "on" : "off")); }
        public static void onResume(string appKey, string channelId) { Report("resume " + appKey + " " + channelId); }
        public static void onPause() { Report("pause"); }
        public static void onKillProcess() { Report("quit"); }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { Report("start level " + level); }
        public static void FinishLevel(string level) { Report("finish level " + level); }
    }
}
