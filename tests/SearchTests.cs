/*
 * Drives the player with scripted command text against a started server and checks what it prints
 * for the product, store, brand and category screens. Each test builds one script from the shared
 * pieces: Start passes the welcome and guide pages, Search or Stores opens the search screen, and
 * Find types and submits a keyword. The test then plays the script once, cuts the output into one
 * slice per command with Part, and asserts on those slices. News shows the message node, and
 * DragTwice puts it after each drag so that the paging notice is captured.
 */
using System.Linq;
using Xunit;

// J3 product search, J4 store search and store detail, J5 brand list, J6 categories and area search.
public class SearchTests
{
    /// <summary>
    /// Taps through the welcome page and both guide confirmations, then waits 2 seconds for the
    /// home screen; every test here starts from it.
    /// </summary>
    internal const string Start = "tap Welcome_UI/m_EnterButton\ntap m_pFirstConfirmButton\ntap m_pSecondeConfirmButton\nwait 2\n";
    internal const string News = "show Canvas/MainUI/Wrong_code_news\n";
    const string Search = "tap goto_searchUI_btn\n";
    /// <summary>
    /// Built on Search, so it opens the search screen first and then switches it to the store tab.
    /// </summary>
    const string Stores = Search + "tap Canvas/Search_UI/storeBtn\n";

    // Types the keyword into the search screen and searches.
    internal static string Find(string keyword) { return "type Canvas/Search_UI/input_Field " + keyword + "\ntap Canvas/Search_UI/search_Btn\nwait 1\n"; }

    // Two drags at the end of a list: the reply to the first may land after its end-drag, so the note comes with one of them.
    static string DragTwice(string list) { return "drag " + list + " 0 600\n" + News + "wait 1\ndrag " + list + " 0 600\n" + News; }

    // What the player printed after the nth run of this command, up to the next command, without log lines.
    internal static string Part(string output, string command, int nth = 1)
    {
        // AppRun.Part does the cutting; the filter below drops only lines starting with [log], so
        // text in log lines can neither satisfy nor break a Contains or DoesNotContain on a slice.
        string part = AppRun.Part(output, command, nth);
        return string.Join("\n", part.Split('\n').Where(l => !l.StartsWith("[log]")));
    }


    [Fact]
    public void ProductSearchListsMatchesAndPagesOnDrag()
    {
        const string list = "Canvas/Search_UI/ProductSearchUI";
        using (var app = new AppRun().StartServer())
        {
            // Searching for o lists products; the short drag and then the 3000 drag scroll to the
            // end, and the second show is expected to hold a later page with pictures.
            string output = app.Play(Start + Search + Find("o") + "show " + list + "\n" + "drag " + list + " 0 600\nwait 1\ndrag " + list + " 0 3000\nwait 1\n"
                + "show " + list + "\n" + DragTwice(list));
            string first = Part(output, "show " + list);
            Assert.Contains("[Product] Oak Sofa", first);
            Assert.Contains("product_brand_text \"Northwind Home\"", first);
            Assert.Contains("store_mobile_text \"138-1234-5678\"", first);
            // The first page holds products only; "[Picture] Night City" must first appear in the
            // second show's slice.
            Assert.DoesNotContain("[Picture]", first);
            string paged = Part(output, "show " + list, 2);
            Assert.Contains("[Picture] Night City", paged);
            // The no-more-data notice is looked for only from the last show onwards, so it must
            // come from the final DragTwice and not from an earlier drag.
            Assert.Contains("已经没有更多数据了！", output.Substring(output.LastIndexOf("> show " + list)));
            Assert.DoesNotContain("[exception]", output);
        }
    }

    [Fact]
    public void SearchAsksForAKeyword_ShowsTheNoResultImage_SelectsAndGoesBack()
    {
        const string cell = "Canvas/Search_UI/ProductSearchUI/Container/[Product] Oak Sofa";
        using (var app = new AppRun().StartServer())
        {
            // The product tab is tapped before the store list has ever started.
            string output = app.Play(Start + Search + "wait 0.2\ntap Canvas/Search_UI/productBtn\ntap Canvas/Search_UI/search_Btn\n" + News + "wait 1\n"
                + Find("zzz") + "show Canvas/MainUI/wrong_code_image\nshow Canvas/Search_UI/ProductSearchUI/Container\n"
                + Find("Sofa") + "show Canvas/MainUI/wrong_code_image\ntap " + cell + "/seSelectBtn\nshow " + cell + "/seSelectBtn\nshow Canvas/SelectedCellManager\n"
                + "tap Canvas/Search_UI/back_Btn\nshow Canvas/SelectedCellManager\nshow Canvas/Search_UI\n");
            Assert.DoesNotContain("[exception]", output);
            Assert.Contains("请输入搜索关键词！", Part(output, News.Trim()));
            // The first show of the image follows the zzz search; the second, checked two lines
            // below, follows the Sofa search, when the image must be gone.
            Assert.Contains("wrong_code_image", Part(output, "show Canvas/MainUI/wrong_code_image"));
            Assert.DoesNotContain("[Product]", Part(output, "show Canvas/Search_UI/ProductSearchUI/Container"));
            Assert.DoesNotContain("wrong_code_image", Part(output, "show Canvas/MainUI/wrong_code_image", 2));
            // Tapping the Oak Sofa cell's select button swaps its sprite and sets the selection
            // counter to 1.
            Assert.Contains("seSelectBtn sprite=SelectedSp", Part(output, "show " + cell + "/seSelectBtn"));
            Assert.Contains("selected_num_text \"1\"", Part(output, "show Canvas/SelectedCellManager"));
            // After back_Btn the second show of the selection panel must lack comboBox and the
            // search screen itself must be gone.
            Assert.DoesNotContain("comboBox", Part(output, "show Canvas/SelectedCellManager", 2));
            Assert.DoesNotContain("Search_UI", Part(output, "show Canvas/Search_UI"));
        }
    }

    [Fact]
    public void StoreSearchOpensTheStoreWithItsProducts()
    {
        using (var app = new AppRun().StartServer())
        {
            // The single Northwind store is opened, its detail is paged with DragTwice, and back
            // returns to the store list, which must still hold that store.
            string output = app.Play(Start + Stores + Find("Northwind") + "show Canvas/Search_UI/StoreSearchUI\n"
                + "tap Canvas/Search_UI/StoreSearchUI/Container/CellStoreSearch(Clone)\nwait 1\nshow Canvas/Store_Detail_UI\n"
                + DragTwice("Canvas/Store_Detail_UI") + "tap Canvas/Store_Detail_UI/back_Btn\nshow Canvas/Search_UI/StoreSearchUI\n");
            string stores = Part(output, "show Canvas/Search_UI/StoreSearchUI");
            Assert.Equal(1, AppRun.Count(stores, "CellStoreSearch(Clone)"));
            Assert.Contains("store_phone \"021-61234567\"", stores);
            Assert.Contains("storeBanner sprite=image(16x16)", stores);
            string detail = Part(output, "show Canvas/Store_Detail_UI");
            Assert.Contains("storeName \"Northwind Home\"", detail);
            Assert.Contains("storePhone_text \"021-61234567\"", detail);
            Assert.Contains("StoreDescribe \"Solid wood sofas and tables for the living room.\"", detail);
            Assert.Contains("storeImage sprite=image(16x16)", detail);
            // The detail lists this store's four products and not King Bed, which the brand-list
            // test finds in Maple Living's detail.
            foreach (string p in new[] { "Oak Sofa", "Linen Armchair", "Walnut Coffee Table", "TV Cabinet" }) Assert.Contains("[Product] " + p, detail);
            Assert.DoesNotContain("King Bed", detail);
            // The detail's paging request must carry brandid=1001 with from=5&to=12; the query
            // text is matched verbatim in the whole output.
            Assert.Contains("brandid=1001&from=5&to=12", output);
            Assert.Contains("已经没有更多数据了！", output);
            Assert.Contains("storeName \"Northwind Home\"", Part(output, "show Canvas/Search_UI/StoreSearchUI", 2));
        }
    }

    // Leaving a store by the main-menu button must not keep it for the next store tapped.
    [Fact]
    public void EachStoreTappedShowsItsOwnItems()
    {
        const string detail = "show Canvas/Store_Detail_UI\n";
        using (var app = new AppRun().StartServer())
        {
            // The a search lists four stores, and the cell addressed as #3 is opened; the
            // main-menu button then leaves the store, and a fresh Cedar search opens the next
            // store through its icon button.
            string output = app.Play(Start + Stores + Find("a") + "show Canvas/Search_UI/StoreSearchUI/Container\n"
                + "tap Canvas/Search_UI/StoreSearchUI/Container/CellStoreSearch(Clone)#3\nwait 1\n" + detail + "tap goto_mainmenuUI_btn\n"
                + Stores + Find("Cedar") + "tap CellStoreSearch(Clone)/store_icon_btn\nwait 1\n" + detail);
            Assert.Equal(4, AppRun.Count(Part(output, "show Canvas/Search_UI/StoreSearchUI/Container"), "storeName"));
            string harbor = Part(output, detail.Trim());
            Assert.Contains("storeName \"Harbor Art Studio\"", harbor);
            Assert.Contains("[Picture] Sunrise Canvas", harbor);
            // The second detail slice belongs to the Cedar store; Sunrise Canvas belongs to Harbor
            // Art Studio, so it must not show up there.
            string cedar = Part(output, detail.Trim(), 2);
            Assert.Contains("storeName \"Cedar Works\"", cedar);
            Assert.Contains("[Product] Birch Bookcase", cedar);
            Assert.DoesNotContain("Sunrise Canvas", cedar);
        }
    }

    [Fact]
    public void BrandListOpensTheStoreAndComesBack()
    {
        const string brands = "show Canvas/Brand_select_UI\n";
        using (var app = new AppRun().StartServer())
        {
            // Opens the brand list from the home button and opens the store at #2, then shows the
            // list three times: while the detail is open, after back, and before the list is
            // paged.
            string output = app.Play(Start + "tap MiddleBtnBg(Clone)/goto_brandSelsectUI_btn\nwait 1\n" + brands
                + "tap Canvas/Brand_select_UI/Container/CellStoreSearch(Clone)#2\nwait 1\nshow Canvas/Store_Detail_UI\n" + brands
                + "tap Canvas/Store_Detail_UI/back_Btn\n" + brands + DragTwice("Canvas/Brand_select_UI"));
            string list = Part(output, brands.Trim());
            Assert.Equal(4, AppRun.Count(list, "CellStoreSearch(Clone)"));
            Assert.Contains("storeName \"Cedar Works\"", list);
            Assert.Contains("store_describe \"Beds and wardrobes made to last.\"", list);
            string detail = Part(output, "show Canvas/Store_Detail_UI");
            Assert.Contains("storeName \"Maple Living\"", detail);
            Assert.Contains("[Product] King Bed", detail);
            // The second show comes while the store detail covers the list, so it must hold no
            // store cells; the third show, after back, must again hold all four.
            Assert.DoesNotContain("CellStoreSearch", Part(output, brands.Trim(), 2));
            Assert.Equal(4, AppRun.Count(Part(output, brands.Trim(), 3), "CellStoreSearch(Clone)"));
            Assert.Contains("已经没有更多数据了！", output);
        }
    }

    [Fact]
    public void CategoriesOpenTheirSubCategoriesProductsAndPictures()
    {
        // The path segment "Living room_itemlist" contains a space, matched as it stands.
        const string living = "Canvas/Area_classify_UI/mContentContainer/Living room_itemlist";
        const string result = "show Canvas/Area_result_ProductUI\n";
        using (var app = new AppRun().StartServer())
        {
            // Left at once and opened again: the load that leaving stopped starts again, once.
            string output = app.Play(Start + "tap MiddleBtnBg(Clone)/goto_areaclassifyUI_btn\ntap Canvas/Area_classify_UI/bacBtn\n"
                + "tap MiddleBtnBg(Clone)/goto_areaclassifyUI_btn\nwait 1\nshow Canvas/Area_classify_UI\n"
                + "tap CommonSubClassifyUIPrefab3(Clone)#1\nshow " + living + "\ntap " + living + "/SubBtn0\nwait 2\n" + result + "show Canvas/Area_classify_UI\n"
                + DragTwice("Canvas/Area_result_ProductUI") + "tap Canvas/Area_result_ProductUI/back_Btn\ntap " + living + "/SubBtn3\nwait 2\n" + result);
            Assert.DoesNotContain("[exception]", output);
            // Exactly two area entries are expected after the leave-and-reopen, each with a name
            // and an image.
            string first = Part(output, "show Canvas/Area_classify_UI");
            Assert.Equal(2, AppRun.Count(first, "CommonSubClassifyUIPrefab3(Clone)"));
            Assert.Contains("mText \"Bedroom\"", first);
            Assert.Contains("mImage sprite=image(16x16)", first);
            string subs = Part(output, "show " + living);
            // The living-room entry has four sub-buttons, SubBtn0 to SubBtn3, so SubBtn4 must not
            // exist; SubBtn0 opens Sofa and SubBtn3 opens Wall art.
            Assert.True(new[] { "Sofa", "Table", "Cabinet", "Wall art" }.All(s => subs.Contains("Text \"" + s + "\"")));
            Assert.DoesNotContain("SubBtn4", subs);
            string sofa = Part(output, result.Trim());
            Assert.Contains("class_word \"Sofa\"", sofa);
            // The Sofa results hold two product cells, Linen Armchair among them.
            Assert.Equal(2, AppRun.Count(sofa, "CellProductSearch(Clone)"));
            Assert.Contains("productName_text \"Linen Armchair\"", sofa);
            // The second show of the classify screen follows the opening of the results, so the
            // classify screen must be gone by then.
            Assert.DoesNotContain("Area_classify_UI", Part(output, "show Canvas/Area_classify_UI", 2));
            Assert.Contains("已经没有更多数据了！", output);
            string art = Part(output, result.Trim(), 2);
            Assert.Contains("class_word \"Wall art\"", art);
            // Wall art lists picture cells, and no Oak Sofa may remain from the earlier Sofa
            // results.
            Assert.Equal(2, AppRun.Count(art, "CellPictureSearch(Clone)"));
            Assert.Contains("productName_text \"Ink Bamboo\"", art);
            Assert.DoesNotContain("Oak Sofa", art);
        }
    }
}
