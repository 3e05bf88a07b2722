/*
 * Drives the app end to end through AppRun. Each test starts the back-end replacement and feeds
 * the player a script of commands: taps, waits, show dumps, image-target found or lost, gestures,
 * hovers and keys. It then cuts the printed output with AppRun.Part into the dump of one command
 * and checks names, texts, positions and scales in it. Home leads from the welcome screen into the
 * main UI, Measure then opens the measuring view, and Keys types a size on the keypad. Click
 * counts come from AppRun.ServerOutput, read under its lock because the server's output thread
 * appends to it.
 */
using Xunit;

// J16 measure and J17 view in AR: the horizontal canvas, the keypad, the image target and the placed models.
public class ARTests
{
    /// <summary>
    /// Every test starts with this script, so a renamed button on the welcome path breaks them all;
    /// the 3 s wait comes before the mask's OK button is tapped.
    /// </summary>
    const string Home = "tap Welcome_UI/m_EnterButton\ntap m_pFirstConfirmButton\ntap m_pSecondeConfirmButton\nwait 3\ntap mask_ok_btn\n";
    const string Measure = "tap Canvas/MainUI/goto_measureUI_btn\nwait 0.5\n";
    /// <summary>
    /// Two sofas of this name get placed in one test, so gesture commands add a #1 or #2 suffix to
    /// pick one.
    /// </summary>
    const string Sofa = "sofa_oak01(Clone)(Clone)";

    /// <summary>
    /// Taps the field, then one key per digit: Keys("input_length_Btn", "120") gives a field tap
    /// followed by taps on NumKeyboard/Key1, Key2 and Key0. Empty digits give only the field tap.
    /// </summary>
    static string Keys(string field, string digits)
    {
        string s = "tap size_box_object/" + field + "\n";
        foreach (char d in digits) s += "tap NumKeyboard/Key" + d + "\n";
        return s;
    }

    [Fact]
    public void MeasureShowsABoxOfTheTypedSizeOnTheDataSetTarget()
    {
        using (var app = new AppRun().StartServer())
        {
            // The "#1" in "show ARObjectRoot#1" makes that command's text differ from the earlier
            // "show ARObjectRoot", so Part finds each dump on its own.
            string output = app.Play(Home + Measure + "show ARObjectRoot\n" +
                Keys("input_length_Btn", "120") + Keys("input_wight_Btn", "80") + Keys("input_height_Btn", "75") +
                "tap NumKeyboard/NumKey_Surebtn\nshow HorizontalCanvas/size_box_object\ntap set_size_confirm_btn\n" +
                "target zaltevio_card found\nshow ARObjectRoot#1\ntap HorizontalCanvas/measure_btn\nshow HorizontalCanvas\nshow ARModels\n" +
                "key Escape\nwait 0.5\nshow Canvas/MainUI/goto_measureUI_btn\n");
            Assert.Contains("Load dataset: zaltevio directly", output);
            Assert.Contains("zaltevio_card", AppRun.Part(output, "show ARObjectRoot"));
            string typed = AppRun.Part(output, "show HorizontalCanvas/size_box_object");
            Assert.Contains("input_length_text \"120\"", typed);
            Assert.Contains("input_wight_text \"80\"", typed);
            Assert.Contains("input_height_text \"75\"", typed);
            // Confirming with NumKey_Surebtn must hide the keypad while the typed values stay in
            // the size box.
            Assert.DoesNotContain("NumKeyboard", typed);
            // Worked case: width 80 gives x 800, height 75 gives y 750, and length 120 gives z
            // 1200. The box is raised by half its height, 750 / 2 = 375, so it stands on the
            // target.
            Assert.Contains("zaltevio_card\n    ARModels\n      virtual_grand_parent\n        virtual_parent_object\n          virtual_model_object pos=(0.0, 375.0, 0.0) scale=(800.0, 750.0, 1200.0)",
                AppRun.Part(output, "show ARObjectRoot#1"));
            string measured = AppRun.Part(output, "show HorizontalCanvas");
            // Length and width are shown in millimetres, 120 → 1200 and 80 → 800; the height is
            // not part of this text.
            Assert.Contains("size_text \"长1200×宽800 (mm)\"", measured);
            Assert.DoesNotContain("size_box_object", measured);
            Assert.DoesNotContain("left_funiture_icons", measured);
            // The same sizes divided by 1000 with a fixed y of 1.0: width 800 → 0.8 and length
            // 1200 → 1.2. After measuring, this object replaces virtual_model_object under
            // ARModels.
            Assert.Contains("virtual_size_object scale=(0.8, 1.0, 1.2)", AppRun.Part(output, "show ARModels"));
            Assert.DoesNotContain("virtual_model_object", AppRun.Part(output, "show ARModels"));
            // Escape must lead back to the main UI, where the measure button is shown again.
            Assert.Contains("goto_measureUI_btn", AppRun.Part(output, "show Canvas/MainUI/goto_measureUI_btn"));
        }
    }

    // Each size must be 1 to 999: a bad one is cleared with a note for 1 s, a good one kept; an empty one clears all.
    // The keypad replaces a lone "0" and its delete key empties the field; exit hides the box and the keypad.
    [Fact]
    public void SizesOutsideOneTo999AreRefusedAndTheKeypadEdits()
    {
        using (var app = new AppRun().StartServer())
        {
            // Typed values, worked through: "1000" is above 999, "05" becomes "5" because the 5
            // replaces the lone 0, and "0" is below 1. Length and height are therefore refused and
            // the width is kept.
            string output = app.Play(Home + Measure +
                Keys("input_length_Btn", "1000") + Keys("input_wight_Btn", "05") + Keys("input_height_Btn", "0") +
                "tap set_size_confirm_btn\nshow HorizontalCanvas\nwait 1.2\nshow HorizontalCanvas/Wrong_code_news\n" +
                Keys("input_length_Btn", "9") + "tap NumKeyboard/KeyDel\nshow size_box_object/input_length_Btn\n" +
                "tap set_size_confirm_btn\nshow size_box_object\n" +
                "tap size_box_object/exit_btn\nshow HorizontalCanvas\ntap HorizontalCanvas/set_size_btn\nshow HorizontalCanvas/size_box_object\n");
            string refused = AppRun.Part(output, "show HorizontalCanvas");
            Assert.Contains("Wrong_code_newsText \"请输入1-999的数字\"", refused);
            // A field name ending the line means the field shows no text at all, that is, it was
            // cleared.
            Assert.Contains("input_length_text\n", refused);
            Assert.Contains("input_wight_text \"5\"", refused);
            Assert.Contains("input_height_text\n", refused);
            // A refused confirm must not go on to show the virtual furniture.
            Assert.DoesNotContain("DisplayVirturalFurniture", output);
            // After waiting 1.2 s, longer than the 1 s note, the warning text must be gone.
            Assert.DoesNotContain("Wrong_code_newsText", AppRun.Part(output, "show HorizontalCanvas/Wrong_code_news"));
            Assert.Contains("input_length_text\n", AppRun.Part(output, "show size_box_object/input_length_Btn"));
            // Confirming with the length emptied by KeyDel clears every field, including the width
            // "5" kept earlier.
            Assert.DoesNotContain("input_wight_text \"5\"", AppRun.Part(output, "show size_box_object"));
            // The second "show HorizontalCanvas", taken after exit_btn, must no longer list the
            // box or the keypad.
            string exited = AppRun.Part(output, "show HorizontalCanvas", 2);
            Assert.DoesNotContain("size_box_object", exited);
            Assert.DoesNotContain("NumKeyboard", exited);
            // set_size_btn must open the size box again, exit button included.
            Assert.Contains("exit_btn", AppRun.Part(output, "show HorizontalCanvas/size_box_object"));
        }
    }

    [Fact]
    public void ViewProductPlacesSelectsMovesTurnsAndDeletesModels()
    {
        using (var app = new AppRun().StartServer())
        {
            // Icon0 is tapped twice to place two sofas. Sofa#1 is selected first, then Sofa#2 is
            // selected, dragged and turned with a two-finger swipe.
            string output = app.Play(Home + "tap Container/[Product] Oak Sofa\nwait 0.5\ntap Search_Product_detail_UI/seeBtn\nwait 2\n" +
                "show HorizontalCanvas/left_funiture_icons\nshow ImageTarget\ntarget ImageTarget found\n" +
                "tap left_funiture_icons/Icon0\ntap left_funiture_icons/Icon0\n" +
                $"gesture tap {Sofa}#1\ngesture tap {Sofa}#2\ngesture drag {Sofa}#2 200 0\ngesture swipe2 {Sofa}#2 300 0\n" +
                "show ARModels\nshow HorizontalCanvas/ModelControl\n" +
                $"gesture doubletap {Sofa}#2\ntap HorizontalCanvas/measure_btn\nshow ARModels#1\nshow HorizontalCanvas/measure_info_interface\n" +
                $"tap HorizontalCanvas/measure_btn\ngesture DragStart {Sofa}#2\nhover recycle_btn_ui on\ngesture DragEnd {Sofa}#2\nhover recycle_btn_ui off\n" +
                "show ImageTarget/ARModels\ntarget ImageTarget lost\nshow ImageTarget\ntap HorizontalCanvas/back_btn\nwait 0.5\nshow Canvas/Search_Product_detail_UI/product_Name\n");
            // Viewing the product must report one click for the sofa to the server.
            lock (app.ServerOutput) Assert.Contains("[click] P000000001 1", app.ServerOutput.ToString());
            Assert.Contains("Icon0 sprite=image(16x16)", AppRun.Part(output, "show HorizontalCanvas/left_funiture_icons"));
            Assert.DoesNotContain("Icon1", AppRun.Part(output, "show HorizontalCanvas/left_funiture_icons"));
            // Before the target is found, no models hang under the image target.
            Assert.DoesNotContain("ARModels", AppRun.Part(output, "show ImageTarget"));
            // Moved on the floor by the drag, turned by 300 px of 1920 = 56.25° however often a model was selected.
            string placed = AppRun.Part(output, "show ARModels");
            // The 300 px swipe turns by −56.25°, shown as 360 − 56.25 = 303.75 and printed to one
            // decimal as 303.8. The turned sofa carries the highlight.
            Assert.Contains($"rot=(0.0, 303.8, 0.0)\n    {Sofa} [highlighted]", placed);
            Assert.Contains(" pos=(0.5, 0.0, 0.0) ", placed);
            // The other sofa appears on a line of its own, without the highlight.
            Assert.Contains($"\n    {Sofa}\n", placed);
            Assert.Contains("controlRotateUi", AppRun.Part(output, "show HorizontalCanvas/ModelControl"));
            string reset = AppRun.Part(output, "show ARModels#1");
            // After the double tap and measure_btn, no model in the dump carries a pos= entry.
            Assert.DoesNotContain("pos=", reset);
            // The plane's scale is the size in metres: width 900 mm gives 0.9 and length 2100 mm
            // gives 2.1, matching the size_text checked next.
            Assert.Contains("measure_plane(Clone)(Clone) scale=(0.9, 1.0, 2.1)", reset);
            Assert.Contains("size_text \"长2100×宽900 (mm)\"", output);
            Assert.Contains("[device] Play sound ModelControl", output);
            // Dragging Sofa#2 onto the hovered recycle button deletes it. Regex.Matches counts the
            // sofa's name in the dump, and Assert.Single requires exactly one left.
            string left = AppRun.Part(output, "show ImageTarget/ARModels");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(left, System.Text.RegularExpressions.Regex.Escape(Sofa)));
            // After the target is lost, the second dump of ImageTarget shows no models.
            Assert.DoesNotContain("ARModels", AppRun.Part(output, "show ImageTarget", 2));
            // Going back must stop the camera, and the output of that tap must log it.
            Assert.Contains("[device] Camera stopped", AppRun.Part(output, "tap HorizontalCanvas/back_btn"));
            Assert.Contains("product_Name \"Oak Sofa\"", output);
        }
    }

    // A framed picture found by search gets its frame; an unframed one from the feed shows the picture alone.
    // A second view within 10 minutes is not counted again; the models of an earlier visit are cleared.
    [Fact]
    public void PicturesBecomeMuralsAndClicksCountOncePerTenMinutes()
    {
        using (var app = new AppRun().StartServer())
        {
            // The picture's seeBtn is tapped twice within the same run, well inside 10 minutes.
            // After that, Ink Bamboo is opened from the main menu feed by scrolling it down 1500
            // px.
            string output = app.Play(Home + "tap goto_searchUI_btn\n" + SearchTests.Find("canvas") +
                "tap ProductSearchUI/Container/[Picture] Sunrise Canvas\nwait 0.5\ntap Search_Picture_detail_UI/seeBtn\nwait 2\n" +
                "target ImageTarget found\ntap left_funiture_icons/Icon0\nshow ARModels\ntap HorizontalCanvas/back_btn\nwait 0.5\n" +
                "tap Search_Picture_detail_UI/seeBtn\nwait 2\ntap HorizontalCanvas/back_btn\nwait 0.5\ntap Search_Picture_detail_UI/DetailBackbtn\nwait 0.7\n" +
                "tap goto_mainmenuUI_btn\ndrag Canvas/MainUI/Main_menu_UI/MainMenuScrollerView 0 1500\ntap Container/[Picture] Ink Bamboo\nwait 0.5\n" +
                "tap Search_Picture_detail_UI/seeBtn\nwait 2\ntap left_funiture_icons/Icon0\nshow ARModels#1\n");
            // The frame is 60 larger than the picture in each direction: 600 × 400 inside 660 ×
            // 460.
            Assert.Contains("wallFrame(Clone)(Clone)\n      frame_go texture=(16x16) scale=(660.0, 460.0, 1.0)\n      mural_go texture=(16x16) scale=(600.0, 400.0, 1.0)",
                AppRun.Part(output, "show ARModels"));
            string plain = AppRun.Part(output, "show ARModels#1");
            Assert.Contains("wallFrame(Clone)(Clone)\n      mural_go texture=(16x16) scale=(900.0, 600.0, 1.0)", plain);
            Assert.DoesNotContain("frame_go", plain);
            // The first picture's id must not appear in the second visit's dump, so the earlier
            // models were cleared.
            Assert.DoesNotContain("W000000001", plain);
            string server;
            lock (app.ServerOutput) server = app.ServerOutput.ToString();
            Assert.Contains("[click] W000000001 1", server);
            // Only one click is counted for the first picture, though its view was opened twice.
            Assert.DoesNotContain("[click] W000000001 2", server);
            Assert.Contains("[click] W000000002 1", server);
        }
    }

    // The favourites' selection views every selected product; one without a model is shown as a box of its size.
    [Fact]
    public void FavouritesSelectionShowsEachProductOneWithoutModelAsABox()
    {
        using (var app = new AppRun().StartServer())
        {
            // Both products are favourited; the Glass Side Table is reached by scrolling the main
            // menu 3000 px. Both are then selected in the favourites view and viewed together.
            string output = app.Play(Home + "tap Container/[Product] Oak Sofa\nwait 0.5\ntap Search_Product_detail_UI/addFavorityBtn\n" +
                "tap Search_Product_detail_UI/DetailBackbtn\nwait 0.7\ndrag Canvas/MainUI/Main_menu_UI/MainMenuScrollerView 0 3000\n" +
                "tap Container/[Product] Glass Side Table\nwait 0.5\ntap Search_Product_detail_UI/addFavorityBtn\ntap Search_Product_detail_UI/DetailBackbtn\nwait 0.7\n" +
                "tap Canvas/MainUI/goto_forderUI_btn\nwait 1\ntap Container/[Product] Oak Sofa/seSelectBtn\ntap Container/[Product] Glass Side Table/seSelectBtn\n" +
                "tap Canvas/SelectedCellManager/comboBox/view_ar_btn\nwait 2\nshow HorizontalCanvas/left_funiture_icons\n" +
                "target ImageTarget found\ntap left_funiture_icons/Icon0\ntap left_funiture_icons/Icon1\nshow ARModels\n");
            string icons = AppRun.Part(output, "show HorizontalCanvas/left_funiture_icons");
            Assert.Contains("Icon0 sprite=image(16x16)", icons);
            Assert.Contains("Icon1 sprite=image(16x16)", icons);
            string placed = AppRun.Part(output, "show ARModels");
            Assert.Contains(Sofa, placed);
            // The side table appears under its product id rather than as a model name.
            Assert.Contains("product_idP000000004", placed);
            // The box stands in for the side table, the product without a model.
            Assert.Contains("virtual_model_object(Clone)(Clone)", placed);
            lock (app.ServerOutput)
            {
                Assert.Contains("[click] P000000001 1", app.ServerOutput.ToString());
                Assert.Contains("[click] P000000004 1", app.ServerOutput.ToString());
            }
        }
    }

    // A model whose download failed while the network was down is fetched again when the product is viewed next.
    [Fact]
    public void AModelThatFailedToDownloadIsFetchedOnTheNextView()
    {
        // Opens AR from the favourites view, so the same steps work whether or not the server
        // runs.
        const string View = "tap Container/[Product] Oak Sofa/seSelectBtn\ntap Canvas/SelectedCellManager/comboBox/view_ar_btn\nwait 2\n";
        using (var app = new AppRun().StartServer())
        {
            // The first Step starts a player that stays running, and the sofa is favourited while
            // the server is up.
            app.Step(Home + "tap Container/[Product] Oak Sofa\nwait 0.5\ntap Search_Product_detail_UI/addFavorityBtn\nwait 0.5\ntap Search_Product_detail_UI/DetailBackbtn\n");
            app.StopServer();
            // Step returns everything printed so far, so this length marks where the offline
            // view's output begins.
            int online = app.Step("tap Canvas/MainUI/goto_forderUI_btn\nwait 1\n").Length;
            // Substring(online) keeps only what the view and the back tap printed while the server
            // was stopped.
            string failed = app.Step(View + "tap HorizontalCanvas/back_btn\n").Substring(online);
            app.StartServer();
            // The same player, after the server restarts, views again. The sofa must now be
            // placed, so the earlier failure did not keep it from being fetched.
            string output = app.Step(View + "target ImageTarget found\ntap left_funiture_icons/Icon0\nshow ARModels\n");
            Assert.Contains("[log] DownloadError is", failed);
            Assert.Contains(Sofa, AppRun.Part(output, "show ARModels"));
        }
    }
}
