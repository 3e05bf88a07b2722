/*
 * Checks sharing, analytics and remote logging by playing scripts and reading the player's output,
 * including its [service] and [device] lines. The share test finds the screenshot paths with a
 * regex, then checks that each platform's share call names the first photo and that the later QQ
 * share names the second. The analytics test lines up the umeng calls with the pause and resume
 * commands. The log test listens on a TCP port while the app starts and collects everything sent,
 * then plays on after the listener stops.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// J18 share, J21 analytics, J22 remote log.
public class ShareTests
{
    /// <summary>
    /// Unlike the search tests' start, this waits 3 seconds and then taps mask_ok_btn before the
    /// home screen is used.
    /// </summary>
    const string Home = "tap Welcome_UI/m_EnterButton\ntap m_pFirstConfirmButton\ntap m_pSecondeConfirmButton\nwait 3\ntap mask_ok_btn\n";

    // The camera button saves a photo and opens one share panel; each platform gets the newest photo.
    // The settings drop-down opens the share-app panel once however often it is tapped.
    [Fact]
    public void ScreenshotIsSharedToEachPlatformAndTheShareAppPanelOpensAndCloses()
    {
        using (var app = new AppRun().StartServer())
        {
            string output = app.Play(Home + "tap Canvas/MainUI/goto_measureUI_btn\nwait 0.5\ntap HorizontalCanvas/Camera_btn\nwait 0.2\nshow HorizontalCanvas\n" +
                "tap ShareImageUI/QQbtn\ntap ShareImageUI/WeChatSessionBtn\ntap ShareImageUI/WechatTimelineBtn\ntap ShareImageUI/SinaBlogBtn\n" +
                "wait 0.1\ntap HorizontalCanvas/Camera_btn\nwait 0.2\ntap ShareImageUI/QQbtn\nshow HorizontalCanvas#1\ntap ShareImageUI/Cancel\nwait 0.1\nshow HorizontalCanvas#2\n" +
                "key Escape\nwait 0.5\ntap Main_menu_UI/ConfigDropDownList\nwait 0.5\nshow Main_menu_UI/ConfigDropDownList\n" +
                "tap DropDownList/ShareAppBtn\ntap DropDownList/ShareAppBtn\nwait 0.2\nshow Canvas\ntap ShareAppUI/m_pBackBtn\nwait 0.1\nshow Canvas/ShareAppUI\n" +
                "tap Main_menu_UI/ConfigDropDownList\nwait 1\nshow Main_menu_UI/ConfigDropDownList#1\n");
            // Each camera tap prints one saved path, captured by group 1; two taps give two
            // matches.
            MatchCollection photos = Regex.Matches(output, @"\[device\] Screenshot saved (\S+)");
            Assert.Equal(2, photos.Count);
            string first = photos[0].Groups[1].Value, second = photos[1].Groups[1].Value;
            // The first photo must lie under the run's data directory in a Galbevel folder with
            // the RalvoVik_ prefix; only the second is checked on disk.
            Assert.StartsWith(Path.Combine(app.DataDir, "Galbevel", "RalvoVik_"), first);
            Assert.True(File.Exists(second));
            string shown = AppRun.Part(output, "show HorizontalCanvas");
            // The open share panel shows the screenshot as a 1920x1080 texture, and
            // size_box_object must not appear while it is open.
            Assert.Contains("ShareImageUI\n    shareTex texture=(1920x1080)\n    QQbtn", shown);
            Assert.DoesNotContain("size_box_object", shown);
            foreach (string platform in new[] { "QQ", "WeChat", "WeChatMoments", "SinaWeibo" })
                Assert.Matches("\\[service\\] share " + platform + " \\{.*\"image\":\"" + Regex.Escape(first) + "\"", output);
            // The four first-round tap slices together must hold four share results, one for each
            // tap; the QQbtn slice is the first QQ tap.
            Assert.Equal(4, Regex.Matches(AppRun.Part(output, "tap ShareImageUI/WeChatSessionBtn") + AppRun.Part(output, "tap ShareImageUI/WechatTimelineBtn") +
                AppRun.Part(output, "tap ShareImageUI/SinaBlogBtn") + AppRun.Part(output, "tap ShareImageUI/QQbtn"), "\\[log\\] share result :").Count);
            Assert.Contains("\"image\":\"" + second + "\"", AppRun.Part(output, "tap ShareImageUI/QQbtn", 2));
            // #1 and #2 address the later shows: one share panel after the second photo, none
            // after Cancel.
            Assert.Single(Regex.Matches(AppRun.Part(output, "show HorizontalCanvas#1"), "ShareImageUI"));
            Assert.DoesNotContain("ShareImageUI", AppRun.Part(output, "show HorizontalCanvas#2"));
            Assert.Contains("DropDownList\n    ShareAppBtn", AppRun.Part(output, "show Main_menu_UI/ConfigDropDownList"));
            // ShareAppBtn is tapped twice, yet Canvas must hold a single ShareAppUI.
            Assert.Single(Regex.Matches(AppRun.Part(output, "show Canvas"), "  ShareAppUI\n    m_pBackBtn"));
            Assert.Contains("no object Canvas/ShareAppUI", AppRun.Part(output, "show Canvas/ShareAppUI"));
            Assert.DoesNotContain("  DropDownList", AppRun.Part(output, "show Main_menu_UI/ConfigDropDownList#1"));
        }
    }

    [Fact]
    public void AnalyticsGetsStartPauseResumeAndQuit()
    {
        using (var app = new AppRun().StartServer())
        {
            // Unity also tells the app it is not paused as it starts: the first resume.
            string output = app.Play("wait 0.5\nresume\npause\nwait 0.2\nresume\nwait 0.2\npause\nresume\n");
            // The start line must be present, and a resume line must follow it.
            int start = output.IndexOf("[service] umeng start UMENG_APPKEY Android");
            Assert.True(start >= 0);
            Assert.True(output.IndexOf("[service] umeng resume UMENG_APPKEY Android") > start);
            // The first resume command's slice must hold no pause call.
            Assert.DoesNotContain("[service] umeng pause", AppRun.Part(output, "resume"));
            Assert.Contains("[service] umeng pause", AppRun.Part(output, "pause"));
            Assert.Contains("[service] umeng resume UMENG_APPKEY Android", AppRun.Part(output, "resume", 2));
            Assert.Contains("[service] umeng pause", AppRun.Part(output, "pause", 2));
            Assert.Contains("[service] umeng resume UMENG_APPKEY Android", AppRun.Part(output, "resume", 3));
            Assert.Contains("[service] umeng quit", AppRun.Part(output, "quit"));
        }
    }

    // The scene's RemoteDebug sends the log to 127.0.0.1:27889; with nothing listening there the app runs on.
    [Fact]
    public void LogLinesReachTheListenerAndTheAppRunsOnWithoutOne()
    {
        using (var app = new AppRun().StartServer())
        {
            // The listener is started before Play so that the app's first log lines find it.
            var listener = new TcpListener(IPAddress.Loopback, 27889);
            listener.Start();
            var received = new StringBuilder();
            // The accept loop ends when AcceptTcpClientAsync throws after listener.Stop(), and the
            // empty catch swallows that.
            Task accepting = Task.Run(async () =>
            {
                // Other players running meanwhile connect too; every connection is read to its end.
                try
                {
                    while (true)
                    {
                        TcpClient client = await listener.AcceptTcpClientAsync();
                        _ = Task.Run(() =>
                        {
                            using (client)
                            {
                                // ReadToEnd returns only when the sender closes, so only finished
                                // connections are appended.
                                string text = new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd();
                                // The reader tasks and the test thread all share received, so
                                // every access takes its lock.
                                lock (received) received.Append(text);
                            }
                        });
                    }
                }
                catch (Exception) { }
            });
            app.Play(Home);
            // This gives connections time to close and be read; text from a connection still open
            // when log is taken is missed.
            System.Threading.Thread.Sleep(500);
            listener.Stop();
            string log;
            lock (received) log = received.ToString();
            Assert.Contains("[Log] favorite db opened: " + app.DataDir + "\n", log);
            Assert.Contains("[Log] GetAppUpdateUrl: http://tools.shop.example/master/version", log);

            // This second Play runs after the listener has stopped, so nothing accepts the log
            // connection, and the feed must still load.
            string output = app.Play("wait 2\nshow Canvas/MainUI/Main_menu_UI/MainMenuScrollerView\n");
            Assert.Contains("[Product] Oak Sofa", output);
        }
    }
}
