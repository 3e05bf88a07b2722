/*
 * Drives the app through scripted player commands to check the favourites folder: items are added
 * from the detail screens of search results, listed by kind in the folder, selected and deleted
 * after a confirm, and read back in a later run. Each test starts servers through AppRun and plays
 * one script string built from the constants and Add. It then cuts the output into sections by the
 * command that printed them. The first test copies the phone's data folder into a second run. The
 * second test plays again on the same app to check what the store kept.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;
using static SearchTests;

// J10: the favourites folder, kept in the phone's store and refreshed from the server.
public class FavoritesTests
{
    /// <summary>
    /// Folder opens the folder and waits a second for it to load; the trimmed text of List and Bar
    /// is what Part looks for to find the list and selection-bar sections.
    /// </summary>
    const string Folder = "tap goto_forderUI_btn\nwait 1\n";
    const string List = "show Canvas/Forder_UI/Scroller\n";
    const string Bar = "show Canvas/SelectedCellManager\n";
    /// <summary>
    /// Prefix for a folder cell; a cell is addressed by its item's display name, as the
    /// select-button paths below show.
    /// </summary>
    const string Cells = "Canvas/Forder_UI/Scroller/Container/";

    // Adds the items found by the keyword to the favourites from their detail screens, then leaves the search.
    static string Add(string keyword, string detail, params string[] cells)
    {
        // Find comes from SearchTests through the using static import; each cell then costs an
        // open, an add and a back, with one-second waits after the open and after the add.
        string s = "tap goto_searchUI_btn\n" + Find(keyword);
        foreach (string cell in cells)
            s += "tap Canvas/Search_UI/ProductSearchUI/Container/" + cell + "\nwait 1\ntap " + detail + "/addFavorityBtn\nwait 1\ntap " + detail + "/back_Btn\n";
        return s + "tap Canvas/Search_UI/back_Btn\n";
    }

    /// <summary>
    /// Detail panel used for products; the picture call passes its own panel name.
    /// </summary>
    const string Products = "Search_Product_detail_UI";

    [Fact]
    public void AddedItemsAreListedNewestFirst_KeptOverARestart_AndRefreshedFromTheServer()
    {
        using (var phone = new AppRun().StartServer())
        using (var other = new AppRun().StartServer())
        {
            // The sofa is added before the bed, so newest-first puts the bed ahead; the picture
            // toggle between the two List commands switches the second list from products to
            // pictures.
            string output = phone.Play(Start + Add("o", Products, "[Product] Oak Sofa", "[Product] King Bed")
                + Add("Canvas", "Search_Picture_detail_UI", "[Picture] Sunrise Canvas") + Folder + List + "tap Canvas/Forder_UI/picture_display_status\nwait 1\n" + List);
            string products = Part(output, List.Trim());
            // The later-added bed must be printed before the sofa.
            Assert.True(products.IndexOf("[Product] King Bed") < products.IndexOf("[Product] Oak Sofa"));
            // The add time is compared with today's date in month/day/year form under the
            // invariant culture.
            Assert.Contains("product_add_favorite_time_text \"" + DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "\"", products);
            Assert.Contains("favorite_num_text \"21\"", products);
            Assert.DoesNotContain("[Picture]", products);
            string pictures = Part(output, List.Trim(), 2);
            Assert.Contains("[Picture] Sunrise Canvas", pictures);
            Assert.Contains("favorite_text \"12\"", pictures);
            Assert.DoesNotContain("[Product]", pictures);

            // The same phone's store on another server, where nobody has added the picture: the count follows get_collect.
            foreach (string f in Directory.GetFiles(phone.DataDir))
                File.Copy(f, Path.Combine(Directory.CreateDirectory(other.DataDir).FullName, Path.GetFileName(f)));
            // The run gets two seconds after launch before the folder is opened.
            string restarted = other.Play("wait 2\n" + Folder + List + "tap Canvas/Forder_UI/picture_display_status\nwait 1\n" + List);
            products = Part(restarted, List.Trim());
            // The newest-first order survives the copy.
            Assert.True(products.IndexOf("[Product] King Bed") < products.IndexOf("[Product] Oak Sofa"));
            Assert.Contains("favorite_text \"11\"", Part(restarted, List.Trim(), 2));
        }
    }

    [Fact]
    public void SelectSelectAllDeleteAfterConfirmAndViewInAR()
    {
        // Select-button paths of both cells; tapping one toggles that cell's selection.
        const string oak = Cells + "[Product] Oak Sofa/seSelectBtn", bed = Cells + "[Product] King Bed/seSelectBtn";
        const string all = "tap Canvas/Forder_UI/select_all_btn\n", delete = "tap Canvas/Forder_UI/delete_btn\n", dialog = "show Canvas/Forder_UI/ensureDeleteUi\n";
        using (var app = new AppRun().StartServer())
        {
            // Script order: delete with nothing selected, select the sofa, select all twice,
            // select only the bed, open and cancel the delete dialog, delete with OK, then select
            // the sofa and view it in AR.
            string output = app.Play(Start + Add("o", Products, "[Product] Oak Sofa", "[Product] King Bed") + Folder + delete + News
                + "tap " + oak + "\n" + Bar + all + Bar + "show Canvas/Forder_UI/select_all_btn\n" + all + Bar + "show " + oak + "\n"
                + "tap " + bed + "\n" + delete + dialog + "tap Canvas/Forder_UI/ensureDeleteUi/cancleBtn\n" + dialog + List
                + delete + "tap Canvas/Forder_UI/ensureDeleteUi/oKBtn\nwait 0.2\n" + List + Bar
                + "tap " + oak + "\ntap Canvas/SelectedCellManager/comboBox/view_ar_btn\nwait 1\nshow HorizontalCanvas/left_funiture_icons\n");
            // News comes from SearchTests; its first section holds the note given for deleting
            // with nothing selected.
            Assert.Contains("请选择需要删除的商品!", Part(output, News.Trim()));
            Assert.Contains("selected_num_text \"1\"", Part(output, Bar.Trim()));
            // Bar sections in order: after one pick, after select all, after the second select all
            // (no comboBox, so nothing is selected), and after the delete.
            Assert.Contains("selected_num_text \"2\"", Part(output, Bar.Trim(), 2));
            Assert.Contains("sprite=select_all_on", Part(output, "show Canvas/Forder_UI/select_all_btn"));
            Assert.DoesNotContain("comboBox", Part(output, Bar.Trim(), 3));
            Assert.Contains("sprite=NoSelectedSp", Part(output, "show " + oak));
            // The dialog prints its OK button when open and is gone after cancel.
            Assert.Contains("oKBtn", Part(output, dialog.Trim()));
            Assert.DoesNotContain("oKBtn", Part(output, dialog.Trim(), 2));
            Assert.Contains("King Bed", Part(output, List.Trim()));
            string left = Part(output, List.Trim(), 2);
            Assert.DoesNotContain("King Bed", left);
            Assert.Contains("[Product] Oak Sofa", left);
            Assert.DoesNotContain("comboBox", Part(output, Bar.Trim(), 4));
            // Only the sofa was selected when AR opened, so exactly one furniture icon appears.
            string ar = Part(output, "show HorizontalCanvas/left_funiture_icons");
            Assert.Contains("Icon0", ar);
            Assert.DoesNotContain("Icon1", ar);

            // A second script on the same app shows the deletion was kept in the store.
            string restarted = app.Play("wait 2\n" + Folder + List);
            Assert.DoesNotContain("King Bed", Part(restarted, List.Trim()));
            Assert.Contains("[Product] Oak Sofa", Part(restarted, List.Trim()));
        }
    }
}
