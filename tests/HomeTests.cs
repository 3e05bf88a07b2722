/*
 * Checks the home feed, the banner carousel, the product, picture and suit detail panels, and
 * store calling, by playing scripts against an AppRun whose server is started. Home takes each run
 * past the first-launch pages. Sections of the output are then picked out with AppRun.Part by the
 * command that printed them, and AppRun.Count counts occurrences of a line. Paging is driven by
 * vertical drags on the feed scroller. One test stops and restarts the server between Step calls
 * to check that a failed page is requested again. Point turns a printed point group into the index
 * of its coloured point.
 */
using Xunit;

// J2 home feed and banner, J7/J8 product and picture detail, J9 suit detail, J20 calling a store.
public class HomeTests
{
    // First launch: past the welcome and guide pages and the new-player mask, onto the loaded feed.
    const string Home = "tap Welcome_UI/m_EnterButton\ntap m_pFirstConfirmButton\ntap m_pSecondeConfirmButton\nwait 3\ntap mask_ok_btn\n";
    /// <summary>
    /// Scroller path used both for drags and for shows of the whole feed.
    /// </summary>
    const string Feed = "Canvas/MainUI/Main_menu_UI/MainMenuScrollerView";
    /// <summary>
    /// Prints the note label the app uses for its short messages on the main screen.
    /// </summary>
    const string Note = "show Canvas/MainUI/Wrong_code_news\n";

    [Fact]
    public void FeedPagesOnDragUntilNoMoreDataAndTheMiddleButtonsOpenBrandsAndCategories()
    {
        using (var app = new AppRun().StartServer())
        {
            // the note comes at the end of the drag whose page came back empty, or of the next one
            string drag = "drag " + Feed + " 0 2000\n", atEnd = drag + Note + "wait 1\n";
            // After five paging drags the feed is shown again, then dragged by -9000 before the
            // middle buttons are tapped.
            string output = app.Play(Home + "show " + Feed + "\n" + drag + "wait 1\n" + drag + "wait 1\n" + atEnd + atEnd + atEnd +
                "show " + Feed + "\n" + "drag " + Feed + " 0 -9000\nwait 1\n" +
                "tap MiddleBtnBg(Clone)/goto_brandSelsectUI_btn\nwait 1\nshow Canvas/Brand_select_UI\ntap Brand_select_UI/back_Btn\n" +
                "tap MiddleBtnBg(Clone)/goto_areaclassifyUI_btn\nwait 1\nshow Canvas/Area_classify_UI\n");
            string first = AppRun.Part(output, "show " + Feed);
            Assert.Contains("[HotBannerView] sprite=image", first);
            Assert.Contains("[Product] Oak Sofa", first);
            Assert.Contains("favouriteNum \"12\"", first);
            Assert.Contains("[Picture] Sunrise Canvas", first);
            Assert.Contains("forniture_suit_name \"Nordic Living Set\"", first);
            // TV Cabinet arrives only with a later page, so it must be absent from the first show
            // and present in the last.
            Assert.DoesNotContain("TV Cabinet", first);
            // The printed request proves the page starting at offset 12 and ending at 19 was asked
            // for.
            Assert.Contains("gethotproductlist?from=12&to=19", output);
            // The end-of-data note may land in any of the three note sections, so they are joined
            // before searching.
            Assert.Contains("已经没有更多数据了！", AppRun.Part(output, Note.Trim()) + AppRun.Part(output, Note.Trim(), 2) + AppRun.Part(output, Note.Trim(), 3));
            string last = AppRun.Part(output, "show " + Feed, 2);
            Assert.Contains("[Product] TV Cabinet", last);
            Assert.Contains("storeName \"Maple Living\"", AppRun.Part(output, "show Canvas/Brand_select_UI"));
            Assert.Contains("mText \"Bedroom\"", AppRun.Part(output, "show Canvas/Area_classify_UI"));
        }
    }

    // A page that fails while the network is down is asked for again once it is back, not skipped.
    [Fact]
    public void AFeedPageThatFailsIsAskedAgain()
    {
        using (var app = new AppRun().StartServer())
        {
            string drag = "drag " + Feed + " 0 2000\nwait 1\n";
            // Step plays a piece of script without ending the run, so the server can be stopped
            // and started between pieces.
            app.Step(Home + drag);
            app.StopServer();
            // Step's returned text includes the earlier output, so this length marks where new
            // output begins; Substring then keeps only what was printed after the server came
            // back.
            int failed = app.Step(drag).Length;
            app.StartServer();
            string output = app.Step(drag).Substring(failed);
            Assert.Contains("gethotproductlist?from=12&to=19", output);
        }
    }

    // Each swipe shows the next banner and holds the carousel for 5 s; four swipes tap each banner once. A tap opens
    // the product or, since the mend, the picture. Then the carousel moves on by itself.
    [Fact]
    public void BannerOpensTheTappedProductOrPictureAndAdvancesByItself()
    {
        using (var app = new AppRun().StartServer())
        {
            // Each round swipes the banner left, taps it and shows both detail panels; only the
            // panel that opened prints its fields, and both back buttons are tapped so whichever
            // is open closes.
            string round = "drag ScrHotBannerBg(Clone) -600 0\nwait 1\ntap [HotBannerView]\nwait 1\nshow Canvas/Product_Detail_UI\nshow Canvas/Picture_Detail_UI\n" +
                "tap Product_Detail_UI/back_Btn\ntap Picture_Detail_UI/back_Btn\n";
            // After four rounds the point group is printed, four seconds pass, and it is printed
            // again to catch the carousel moving on.
            string output = app.Play(Home + round + round + round + round + "show ScrHotBannerBg(Clone)/pointGroup\nwait 4\nshow ScrHotBannerBg(Clone)/pointGroup\n");
            string products = "", pictures = "";
            for (int i = 1; i <= 4; i++)
            {
                string product = AppRun.Part(output, "show Canvas/Product_Detail_UI", i), picture = AppRun.Part(output, "show Canvas/Picture_Detail_UI", i);
                // Exactly one of each round's two panels must print a product name, so every tap
                // opened exactly one panel.
                Assert.True(product.Contains("product_Name") != picture.Contains("product_Name"), product + picture);
                products += product;
                pictures += picture;
            }
            // Three of the four banners are products, so the fourth opened the picture panel.
            Assert.Equal(3, AppRun.Count(products, "product_Name"));
            Assert.Contains("product_Name \"Oak Sofa\"", products);
            Assert.Contains("store_phone_text \"021-61234567\"", products);
            Assert.Contains("icon_Image sprite=image", products);
            Assert.Contains("product_Name \"Sunrise Canvas\"", pictures);
            Assert.Contains("product_Size \"宽600×高400 (mm)\"", pictures);
            Assert.Contains("style_text \"Modern\"", pictures);
            // the coloured point marks the banner shown, and has moved on by one
            int before = Point(AppRun.Part(output, "show ScrHotBannerBg(Clone)/pointGroup")), after = Point(AppRun.Part(output, "show ScrHotBannerBg(Clone)/pointGroup", 2));
            // With four points the index wraps: a coloured point at 3 moves to 0.
            Assert.Equal((before + 1) % 4, after);
        }
    }

    static int Point(string pointGroup)
    {
        // Takes the text before the first colorPoint and splits it into lines; with k complete
        // lines ahead of the line holding colorPoint, Split returns k + 1 pieces, so the result is
        // k - 2.
        string[] lines = pointGroup.Substring(0, pointGroup.IndexOf("colorPoint")).Split('\n');
        return lines.Length - 3;
    }

    // J7: the panel shows the product; the favourite is kept on the phone and counted on the server, once.
    [Fact]
    public void ProductDetailShowsTheProductAndAddsItToFavouritesOnce()
    {
        using (var app = new AppRun().StartServer())
        {
            // The add button is tapped twice, 1.2 s apart; the first tap raises likeNum and the
            // feed cell's favouriteNum from 12 to 13, the second gives a different note and leaves
            // 13.
            string output = app.Play(Home + "wait 0.5\ntap [Product] Oak Sofa\nwait 0.5\nshow Canvas/Search_Product_detail_UI\n" +
                "tap Search_Product_detail_UI/addFavorityBtn\n" + Note + "show Search_Product_detail_UI/likeNum\nshow [Product] Oak Sofa/favouriteNum\nwait 1.2\n" +
                "tap Search_Product_detail_UI/addFavorityBtn\n" + Note + "show Search_Product_detail_UI/likeNum\n" +
                "tap Search_Product_detail_UI/DetailBackbtn\nshow Search_Product_detail_UI/productmask\n");
            string detail = AppRun.Part(output, "show Canvas/Search_Product_detail_UI");
            // Every expected field of the product panel is checked in one loop over its printed
            // section.
            foreach (string s in new[] { "productmask", "product_Name \"Oak Sofa\"", "Seller \"Northwind Home\"", "storeAddres \"18 Lake Road, Shanghai\"",
                "product_Type \"NW-S01\"", "product_Material \"Oak, linen\"", "product_Size \"长2100×宽900×高850 (mm)\"", "store_phone_text \"021-61234567\"",
                "store_mobile_text \"138-1234-5678\"", "likeNum \"12\"", "icon_Image sprite=image" })
                Assert.Contains(s, detail);
            Assert.Contains("已收藏成功！", AppRun.Part(output, Note.Trim()));
            Assert.Contains("likeNum \"13\"", AppRun.Part(output, "show Search_Product_detail_UI/likeNum"));
            Assert.Contains("favouriteNum \"13\"", AppRun.Part(output, "show [Product] Oak Sofa/favouriteNum"));
            Assert.Contains("亲，之前已经收藏过了！", AppRun.Part(output, Note.Trim(), 2));
            Assert.Contains("likeNum \"13\"", AppRun.Part(output, "show Search_Product_detail_UI/likeNum", 2));
            // After DetailBackbtn the mask is no longer printed, so the panel has closed.
            Assert.DoesNotContain("productmask", AppRun.Part(output, "show Search_Product_detail_UI/productmask"));

            // next launch: the server counted it, the phone remembers it
            string again = app.Play("wait 2\nshow [Product] Oak Sofa/favouriteNum\ntap [Product] Oak Sofa\ntap Search_Product_detail_UI/addFavorityBtn\n" + Note);
            Assert.Contains("favouriteNum \"13\"", again);
            Assert.Contains("亲，之前已经收藏过了！", again);
        }
    }

    // J8: the picture panel; the seller has no mobile, so there is neither number nor button.
    [Fact]
    public void PictureDetailShowsThePictureAndAddsItToFavouritesOnce()
    {
        using (var app = new AppRun().StartServer())
        {
            string output = app.Play(Home + "wait 0.5\ntap [Picture] Sunrise Canvas\nwait 0.5\nshow Canvas/Search_Picture_detail_UI\n" +
                "tap Search_Picture_detail_UI/addFavorityBtn\n" + Note + "show Search_Picture_detail_UI/likeNum\nshow [Picture] Sunrise Canvas/FavouriteNum\nwait 1.2\n" +
                "tap Search_Picture_detail_UI/addFavorityBtn\n" + Note + "tap Search_Picture_detail_UI/DetailBackbtn\nshow Search_Picture_detail_UI/picturemask\n");
            string detail = AppRun.Part(output, "show Canvas/Search_Picture_detail_UI");
            foreach (string s in new[] { "picturemask", "product_Name \"Sunrise Canvas\"", "Seller \"Harbor Art Studio\"", "product_Type \"Modern\"",
                "product_Material \"Canvas\"", "product_Size \"宽600×高400 (mm)\"", "store_phone_text \"075-533334444\"", "likeNum \"11\"", "icon_Image sprite=image" })
                Assert.Contains(s, detail);
            // store_mobile_text is printed with no value, followed directly by a newline, and the
            // mobile call button is not printed.
            Assert.Contains("store_mobile_text\n", detail);
            Assert.DoesNotContain("store_mobile_btn", detail);
            Assert.Contains("已收藏成功！", AppRun.Part(output, Note.Trim()));
            Assert.Contains("likeNum \"12\"", AppRun.Part(output, "show Search_Picture_detail_UI/likeNum"));
            Assert.Contains("FavouriteNum \"12\"", AppRun.Part(output, "show [Picture] Sunrise Canvas/FavouriteNum"));
            Assert.Contains("亲，之前已经收藏过了！", AppRun.Part(output, Note.Trim(), 2));
            Assert.DoesNotContain("picturemask", AppRun.Part(output, "show Search_Picture_detail_UI/picturemask"));
        }
    }

    // J9: the suit's screen, raw numbers as the screen shows them; back returns to the feed.
    [Fact]
    public void SuitDetailShowsTheSuitAndGoesBack()
    {
        using (var app = new AppRun().StartServer())
        {
            // The suit panel is shown twice, before and after back; the second show must print no
            // suit fields.
            string output = app.Play(Home + "wait 0.5\ntap CellFurnitureSuit(Clone)\nshow Canvas/Welvora_Detail_UI\ntap Welvora_Detail_UI/back_Btn\nshow Canvas/Welvora_Detail_UI\nshow " + Feed + "\n");
            string detail = AppRun.Part(output, "show Canvas/Welvora_Detail_UI");
            foreach (string s in new[] { "suitName \"Nordic Living Set\"", "suitDescribe \"Oak sofa, armchair, coffee table and TV cabinet.\"", "suitBrandname \"Northwind Home\"",
                "suitAddress \"18 Lake Road, Shanghai\"", "suitPhone \"02161234567\"", "suitMobile \"13812345678\"", "suitIcon sprite=image" })
                Assert.Contains(s, detail);
            // Nothing of the suit is printed once back has been tapped.
            Assert.DoesNotContain("suitName", AppRun.Part(output, "show Canvas/Welvora_Detail_UI", 2));
            Assert.Contains("[Product] Oak Sofa", AppRun.Part(output, "show " + Feed));
        }
    }

    // J20: each confirm opens one tel: URL; cancel opens none (before the mend the listeners piled up).
    [Fact]
    public void CallingAStoreAsksFirstAndDialsOncePerConfirm()
    {
        using (var app = new AppRun().StartServer())
        {
            // Three calls in turn: the office number confirmed, the office number cancelled, the
            // mobile confirmed.
            string output = app.Play(Home + "tap [Product] Oak Sofa/store_phone_btn\nshow Canvas/MakeSureCallUI\ntap MakeSureCallUI/callSureBtn\nshow Canvas/MakeSureCallUI\n" +
                "tap [Product] Oak Sofa/store_phone_btn\ntap MakeSureCallUI/CallCancelBtn\nshow Canvas/MakeSureCallUI\n" +
                "tap [Product] Oak Sofa/store_mobile_btn\ntap MakeSureCallUI/callSureBtn\n");
            // The dialog shows the number before the confirm; after the confirm and after the
            // cancel it prints no calltext.
            Assert.Contains("calltext \"021-61234567\"", AppRun.Part(output, "show Canvas/MakeSureCallUI"));
            Assert.DoesNotContain("calltext", AppRun.Part(output, "show Canvas/MakeSureCallUI", 2));
            Assert.DoesNotContain("calltext", AppRun.Part(output, "show Canvas/MakeSureCallUI", 3));
            Assert.Equal(1, AppRun.Count(output, "[device] OpenURL tel://021-61234567"));
            Assert.Equal(1, AppRun.Count(output, "[device] OpenURL tel://138-1234-5678"));
            // Two OpenURL lines in total: the cancel dialled nothing and no confirm dialled twice.
            Assert.Equal(2, AppRun.Count(output, "[device] OpenURL"));
        }
    }

    // A cell view reused for other data, or a detail panel reopened for another product, calls the new data's
    // number, and shows a button that an earlier store without that number had hidden.
    [Fact]
    public void ReusedCellsAndPanelsCallTheNewStore()
    {
        using (var app = new AppRun().StartServer())
        {
            string drag = "drag " + Feed + " 0 2000\nwait 1\n";
            // King Bed is opened in the panel that first showed the sofa and its office number is
            // called; three drags then recycle feed cells so Cedar Nightstand appears, and a -1200
            // drag brings King Bed into a reused cell whose office number is called again.
            string output = app.Play(Home + "tap [Product] Oak Sofa\ntap Search_Product_detail_UI/DetailBackbtn\ntap [Product] King Bed\n" +
                "tap Search_Product_detail_UI/store_phone_btn\ntap MakeSureCallUI/callSureBtn\ntap Search_Product_detail_UI/productmask\n" +
                drag + drag + drag + "show [Product] Cedar Nightstand\n" + "drag " + Feed + " 0 -1200\nwait 1\nshow [Product] King Bed\n" +
                "tap [Product] King Bed/store_phone_btn\ntap MakeSureCallUI/callSureBtn\n");
            // Both calls reach King Bed's number, and there are no others.
            Assert.Equal(2, AppRun.Count(output, "[device] OpenURL tel://010-88886666"));
            Assert.Equal(2, AppRun.Count(output, "[device] OpenURL"));
            string cedar = AppRun.Part(output, "show [Product] Cedar Nightstand");
            // Cedar Nightstand's store has no office number, so its cell hides that button while
            // showing the mobile; King Bed's reused cell shows the button again.
            Assert.DoesNotContain("store_phone_btn", cedar);
            Assert.Contains("store_mobile_text \"136-5555-6666\"", cedar);
            Assert.Contains("store_phone_btn", AppRun.Part(output, "show [Product] King Bed"));
        }
    }
}
