/*
 * Plays start-up scripts against a local server and checks which screens are reached; the version
 * string given to StartServer is the one the update dialog names. A second Play on the same AppRun
 * stands for a later launch and relies on what the first Play left behind.
 */
using System.Threading;
using Xunit;

// J1: start-up, the welcome and guide pages, and the version check.
public class StartupTests
{
    /// <summary>
    /// Two left swipes move to the last welcome page, then Enter shows the guide and both
    /// confirmations pass it.
    /// </summary>
    const string Welcome = "gesture swipe Canvas/Welcome_UI -600 0\nwait 1\ngesture swipe Canvas/Welcome_UI -600 0\nwait 1\nshow Canvas/Welcome_UI\n" +
        "tap Welcome_UI/m_EnterButton\nshow Canvas/UserGuideUI\ntap m_pFirstConfirmButton\ntap m_pSecondeConfirmButton\nwait 2\n";
    const string Feed = "show Canvas/MainUI/Main_menu_UI/MainMenuScrollerView\n";

    [Fact]
    public void FirstLaunchShowsWelcomeAndGuideThenTheFeed_LaterLaunchesGoStraightOn()
    {
        using (var app = new AppRun().StartServer())
        {
            string first = app.Play(Welcome + Feed);
            Assert.Contains("page3", first);
            // page3 must appear, but no point_Move may appear from the welcome show onwards.
            Assert.DoesNotContain("point_Move", first.Substring(first.IndexOf("> show Canvas/Welcome_UI")));
            Assert.Contains("m_pFirstConfirmButton", first);
            Assert.Contains("[Product] Oak Sofa", first);
            Assert.DoesNotContain("update_dialog_UI", first);

            string second = app.Play("wait 2\nshow Canvas/Welcome_UI\n" + Feed);
            Assert.Contains("[player] no object Canvas/Welcome_UI", second);
            Assert.Contains("[Product] Oak Sofa", second);
        }
    }

    [Fact]
    public void OptionalUpdateCancelGoesHome()
    {
        // With 2.28 the dialog names V 2.28, and its cancel button reads 取消 (Cancel) and leads to
        // the feed.
        using (var app = new AppRun().StartServer("2.28"))
        {
            string output = app.Play(Welcome + "show Canvas/update_dialog_UI\ntap m_pCancelButton\nwait 2\n" + Feed);
            Assert.Contains("检测到新版本V 2.28", output);
            Assert.Contains("m_pCancelButtonText \"取消\"", output);
            Assert.Contains("[Product] Oak Sofa", output);
        }
    }

    [Fact]
    public void ForcedUpdateExitsAndUpdateOpensTheUrl()
    {
        // With 2.3 the cancel button reads 退出 (Exit) and quits the device, so the feed never
        // loads.
        using (var app = new AppRun().StartServer("2.3"))
        {
            string quit = app.Play(Welcome + "show Canvas/update_dialog_UI\ntap m_pCancelButton\nwait 1\n" + Feed);
            Assert.Contains("m_pCancelButtonText \"退出\"", quit);
            Assert.Contains("[device] Quit", quit);
            Assert.DoesNotContain("[Product]", quit);

            string update = app.Play("wait 2\ntap m_pUpdateButton\nwait 1\n");
            Assert.Contains("[device] OpenURL http://", update);
        }
    }

    [Fact]
    public void OfflineShowsTheNetworkErrorAndRefreshRetries()
    {
        // No server is running at first, so the first loads fail. The script plays in the
        // background, the server starts after six seconds, and the Refresh tap at about seven
        // seconds comes after that.
        using (var app = new AppRun())
        {
            var run = app.PlayAsync(Welcome + "show Canvas/Loading\nwait 3\ntap NetErrorUI/ReFreshBtn\nwait 3\nshow Canvas/Loading\n" + Feed);
            Thread.Sleep(6000);
            app.StartServer();
            string output = run.Result;
            string before = output.Substring(output.IndexOf("> show Canvas/Loading"));
            // The slice from the first Loading show up to the following wait 3 must hold the error
            // panel.
            Assert.Contains("NetErrorUI", before.Substring(0, before.IndexOf("> wait 3")));
            string after = output.Substring(output.LastIndexOf("> show Canvas/Loading"));
            // The slice from the last Loading show, after the refresh, up to the feed show must
            // not hold it.
            Assert.DoesNotContain("NetErrorUI", after.Substring(0, after.IndexOf("> show Canvas/MainUI")));
            Assert.Contains("[Product] Oak Sofa", output);
        }
    }
}
