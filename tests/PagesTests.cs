/*
 * Covers the feedback, about, cache-cleaning and back-key pages through scripts played on AppRun,
 * most with the server started; the offline case builds an AppRun without starting one. Start,
 * which ScanTests shares, takes the first launch to the main screen, and Send fills in and submits
 * the feedback form. What reached the server is read from ServerOutput. Screen state is read from
 * Part sections, with Output.Hidden deciding whether a show printed nothing.
 */
using System;
using Xunit;

// J11 feedback, J12 about and update, J13 clear cache, J19 back key.
public class PagesTests
{
    /// <summary>
    /// Same first-launch path as HomeTests' Home, but it waits 1.5 s instead of 3 before closing
    /// the mask.
    /// </summary>
    internal const string Start = "tap Welcome_UI/m_EnterButton\ntap m_pFirstConfirmButton\ntap m_pSecondeConfirmButton\nwait 1.5\ntap mask_ok_btn\n";
    const string Feedback = "Canvas/Feedback_UI/";

    static string Send(string message, string contact)
    {
        // The message is typed before the contact and submit comes last, so the check sees both
        // fields filled.
        return "type " + Feedback + "info_Text_Field " + message + "\ntype " + Feedback + "contactWay_Field " + contact + "\ntap " + Feedback + "submitBtn\n";
    }

    // Leaving the panel while a message is on its way does not stop the next one from being sent.
    [Fact]
    public void FeedbackIsSentAndKeptByTheServer()
    {
        using (var app = new AppRun().StartServer())
        {
            string open = "tap Canvas/MainUI/goto_feedbackUI_btn\n";
            // The first message is submitted and the panel left at once; the second, sent after
            // reopening, must still reach the server.
            string output = app.Play(Start + open + Send("第一条", "c@d.com") + "tap " + Feedback + "backBtn\n" + open + Send("很好用", "a@b.com") + "wait 0.5\nshow Canvas/Feedback_UI\n");
            Assert.Contains("type=email contact=a@b.com", app.ServerOutput.ToString());
            string shown = AppRun.Part(output, "show Canvas/Feedback_UI");
            Assert.Contains("sendSuccess_Image_Text \"发送成功\"", shown);
            // After a successful send the message field is printed empty.
            Assert.Contains("info_Text_Field input=\"\"", shown);
        }
    }

    // Empty or malformed input stops the sending with its note (1 s each); a mobile number is its own type;
    // the same message just sent is not sent again.
    [Fact]
    public void FeedbackChecksMessageAndContact()
    {
        using (var app = new AppRun().StartServer())
        {
            // Each bad case waits 0.2 s to show its note, then 1 s for it to clear before the next
            // send; the valid mobile is then sent twice, 0.5 s apart.
            string output = app.Play(Start + "tap Canvas/MainUI/goto_feedbackUI_btn\n" +
                Send("", "a@b.com") + "wait 0.2\nshow " + Feedback + "noteNews\nwait 1\n" +
                Send("很好用", "") + "wait 0.2\nshow " + Feedback + "noteNews\nwait 1\n" +
                Send("很好用", "12345678901") + "wait 0.2\nshow " + Feedback + "noteNews\nwait 1\n" +
                Send("很好用", "13812345678") + "wait 0.5\n" + Send("很好用", "13812345678") + "wait 0.5\nshow " + Feedback + "noteNews\n");
            Assert.Contains("\"您输入的内容为空\"", AppRun.Part(output, "show " + Feedback + "noteNews", 1));
            Assert.Contains("\"请输入您的联系方式\"", AppRun.Part(output, "show " + Feedback + "noteNews", 2));
            Assert.Contains("\"联系方式格式不正确\"", AppRun.Part(output, "show " + Feedback + "noteNews", 3));
            // The fourth note show, after the repeat, prints nothing, so the repeat gives no note.
            Assert.True(Output.Hidden(output, Feedback + "noteNews", 4));
            string server = app.ServerOutput.ToString();
            // Only feedback number 1 reaches the server; the repeat produces no #2.
            Assert.Contains("[feedback] #1 type=mobile contact=13812345678", server);
            Assert.DoesNotContain("[feedback] #2", server);
        }
    }

    // Offline the sending fails; the input stays and the same message may be tried again.
    [Fact]
    public void FeedbackOfflineShowsTheFailureAndMayBeRetried()
    {
        // No StartServer here, so every request fails.
        using (var app = new AppRun())
        {
            // After the failure shows, 2 s pass and the result image has gone; submitting again
            // from the kept input shows the failure again.
            string output = app.Play(Start + "tap MainUIbtn\ntap Canvas/MainUI/goto_feedbackUI_btn\n" + Send("很好用", "a@b.com") +
                "wait 0.5\nshow Canvas/Feedback_UI\nwait 2\nshow " + Feedback + "sendSuccess_Image\ntap " + Feedback + "submitBtn\nwait 0.5\nshow " + Feedback + "sendSuccess_Image\n");
            string shown = AppRun.Part(output, "show Canvas/Feedback_UI");
            Assert.Contains("sendSuccess_Image_Text \"发送失败\"", shown);
            Assert.Contains("info_Text_Field input=\"很好用\"", shown);
            Assert.True(Output.Hidden(output, Feedback + "sendSuccess_Image", 1));
            Assert.Contains("\"发送失败\"", AppRun.Part(output, "show " + Feedback + "sendSuccess_Image", 2));
        }
    }

    [Fact]
    public void AboutShowsTheVersionAndTheNewerOnesUpdateButtonOpensItsUrl()
    {
        // The server is started with a version above the app's own 2.25.
        using (var app = new AppRun().StartServer("2.28"))
        {
            // m_pCancelButton is tapped before About is opened; the update button then opens the
            // download address and quits the app.
            string output = app.Play(Start + "tap m_pCancelButton\ntap Canvas/MainUI/goto_AboutUsUI_btn\nshow Canvas/AboutUs_UI\ntap m_pUpdateButton\nwait 0.2\n");
            string shown = AppRun.Part(output, "show Canvas/AboutUs_UI");
            Assert.Contains("versionTxt \"2.25 正式版\"", shown);
            Assert.Contains("m_pUpdateInfoTxt \"检测到新版本 V2.28\"", shown);
            Assert.Contains("[device] OpenURL http://www.shopapp.example/download/app.apk", output);
            Assert.Contains("[device] Quit", output);
        }
    }

    [Fact]
    public void AboutWithoutANewerVersionHasNoUpdatePanel()
    {
        using (var app = new AppRun().StartServer())
        {
            string shown = AppRun.Part(app.Play(Start + "tap Canvas/MainUI/goto_AboutUsUI_btn\nshow Canvas/AboutUs_UI\n"), "show Canvas/AboutUs_UI");
            Assert.Contains("versionTxt \"2.25 正式版\"", shown);
            // With the default server the update panel is not printed at all.
            Assert.DoesNotContain("m_pUpdateInfoPanel", shown);
        }
    }

    // The page reads the size each time it opens: empty, then with the bundle viewing a model in AR downloaded
    // (1.5 MB), then empty again after cleaning.
    [Fact]
    public void ClearCacheShowsTheDownloadCacheInMegabytesAndEmptiesIt()
    {
        using (var app = new AppRun().StartServer())
        {
            // The page is opened and shown each time, so the size read on that open is printed.
            const string open = "tap Canvas/MainUI/goto_CleanCacheUI_btn\nshow Canvas/CleanCache_UI\n";
            // The middle part searches, opens the sofa's detail and taps seeBtn to view it in AR,
            // then leaves with Escape; the page is then opened again and cleaned.
            string output = app.Play(Start + open + "tap Canvas/CleanCache_UI/gobackbtn\n" +
                "tap Canvas/MainUI/goto_searchUI_btn\ntype Canvas/Search_UI/input_Field o\ntap Canvas/Search_UI/search_Btn\nwait 1\n" +
                "tap Canvas/Search_UI/ProductSearchUI/Container/[Product] Oak Sofa/product_icon_image_Btn\nwait 0.5\ntap Canvas/Search_Product_detail_UI/seeBtn\nwait 1.5\nkey Escape\nwait 0.3\n" +
                open + "tap Canvas/CleanCache_UI/cleanBtn\nshow Canvas/CleanCache_UI\ntap Canvas/CleanCache_UI/goback_btn_after_clean/gobackbtn2\n" + open);
            Assert.Contains(">0.00</color>M", AppRun.Part(output, "show Canvas/CleanCache_UI", 1));
            string full = AppRun.Part(output, "show Canvas/CleanCache_UI", 2);
            // The size is printed with two decimals in megabytes: 1.50 here, 0.00 when empty.
            Assert.Contains("text1 \"瞄再买工具版本已经缓存了<color=#FF886D>1.50</color>M\"", full);
            string cleaned = AppRun.Part(output, "show Canvas/CleanCache_UI", 3);
            // After cleaning, the page prints the second back button in place of cleanBtn;
            // reopening brings cleanBtn back.
            Assert.Contains("gobackbtn2", cleaned);
            Assert.DoesNotContain("cleanBtn", cleaned);
            string reopened = AppRun.Part(output, "show Canvas/CleanCache_UI", 4);
            Assert.Contains(">0.00</color>M", reopened);
            Assert.Contains("cleanBtn", reopened);
        }
    }

    [Fact]
    public void EscapeOnTheMainScreenAsksWhetherToQuit()
    {
        using (var app = new AppRun().StartServer())
        {
            // The first Escape opens the quit dialog and Cancel closes it; the second Escape
            // followed by SureEscape quits.
            string output = app.Play(Start + "key Escape\nwait 0.1\nshow Canvas/masksureEscapeUI\ntap Canvas/masksureEscapeUI/Cancel\nshow Canvas/masksureEscapeUI\n" +
                "key Escape\nwait 0.1\ntap Canvas/masksureEscapeUI/SureEscape\nshow Canvas/MainUI\n");
            Assert.Contains("SureEscape", AppRun.Part(output, "show Canvas/masksureEscapeUI", 1));
            Assert.True(Output.Hidden(output, "Canvas/masksureEscapeUI", 2));
            Assert.Contains("[device] Quit", output);
            // The app quits before the last command, so the show of MainUI never appears in the
            // output.
            Assert.DoesNotContain("> show Canvas/MainUI", output);
        }
    }

    // Each press closes the uppermost thing: the share-app panel, a search detail, the search screen, the share
    // image panel in AR, AR itself, a page; only then does the quit dialog come.
    [Fact]
    public void EscapeClosesSharePanelsDetailAndScreensInTurn()
    {
        using (var app = new AppRun().StartServer())
        {
            const string esc = "key Escape\nwait 0.1\n";
            // Each step shows the object, presses Escape, then shows it again.
            string output = app.Play(Start +
                "tap Canvas/MainUI/Main_menu_UI/ConfigDropDownList\nwait 0.4\ntap ShareAppBtn\nshow Canvas/ShareAppUI\n" + esc + "show Canvas/ShareAppUI\n" +
                "tap Canvas/MainUI/goto_searchUI_btn\ntype Canvas/Search_UI/input_Field o\ntap Canvas/Search_UI/search_Btn\nwait 1\n" +
                "tap Canvas/Search_UI/ProductSearchUI/Container/[Product] Oak Sofa/product_icon_image_Btn\nwait 0.5\nshow Canvas/Search_Product_detail_UI/productmask\n" +
                esc + "show Canvas/Search_Product_detail_UI/productmask\nshow Canvas/Search_UI/search_Btn\n" + esc + "show Canvas/Search_UI/search_Btn\n" +
                "tap Canvas/MainUI/goto_measureUI_btn\nwait 0.5\ntap HorizontalCanvas/Camera_btn\nwait 0.3\nshow HorizontalCanvas/ShareImageUI\n" +
                esc + "show HorizontalCanvas/ShareImageUI\nshow HorizontalCanvas/measure_btn\n" + esc + "show HorizontalCanvas/measure_btn\n" +
                "tap Canvas/MainUI/goto_AboutUsUI_btn\n" + esc + "show Canvas/AboutUs_UI\nshow Canvas/masksureEscapeUI\n" + esc + "show Canvas/masksureEscapeUI\n");
            foreach (string path in new[] { "Canvas/ShareAppUI", "Canvas/Search_Product_detail_UI/productmask", "Canvas/Search_UI/search_Btn", "HorizontalCanvas/ShareImageUI", "HorizontalCanvas/measure_btn" })
            {
                // For each path the first show prints the object and the second, after Escape,
                // does not.
                Assert.False(Output.Hidden(output, path, 1), path);
                Assert.True(Output.Hidden(output, path, 2), path);
            }
            // The About page closes on its own Escape, and only the next Escape brings the quit
            // dialog.
            Assert.True(Output.Hidden(output, "Canvas/AboutUs_UI"));
            Assert.True(Output.Hidden(output, "Canvas/masksureEscapeUI", 1));
            Assert.Contains("SureEscape", AppRun.Part(output, "show Canvas/masksureEscapeUI", 2));
        }
    }
}

// Reads the player's output by command.
internal static class Output
{
    /// <summary>True when the nth show of this path printed nothing: the object is inactive or gone.</summary>
    public static bool Hidden(string output, string path, int n = 1)
    {
        // n counts from 1 over the shows of the same path in the output.
        string shown = AppRun.Part(output, "show " + path, n);
        // Either an empty section or the player's no-object message counts as hidden.
        return shown.Trim().Length == 0 || shown.StartsWith("[player] no object");
    }
}
