/*
 * Checks QR scanning and typed product codes. Picture renders a QR code, or a blank white page, to
 * a PNG in the run's data folder and returns the camera command that feeds it to the player. The
 * scripts put a blank picture after each code picture and read the note label and detail panels
 * through Part and Output.Hidden. The offline test builds an AppRun without a server.
 */
using System.IO;
using UnityEngine;
using Xunit;
using ZXing;
using ZXing.QrCode;

// J14 QR scan, J15 product code entry.
public class ScanTests
{
    const string Site = "http://www.shopapp.example/";
    const string Scan = "tap Canvas/MainUI/goto_scanUI_btn\n";
    const string Note = "show Canvas/MainUI/Wrong_code_news\n";

    // A picture for the camera: the QR code of the text (none: a blank page), written as PNG into the run's folder.
    static string Picture(AppRun app, string name, string text)
    {
        // 200 by 200 matches the encoder's width and height, so each encoder pixel lands on one
        // texture pixel.
        var tex = new Texture2D(200, 200);
        var pixels = new Color32[200 * 200];
        // Every pixel starts white; this is the whole picture when text is null.
        for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 255, 255, 255);
        if (text != null)
        {
            var writer = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new QrCodeEncodingOptions { Width = 200, Height = 200, Margin = 2 } };
            byte[] qr = writer.Write(text).Pixels;
            // BarcodeWriterPixelData gives four bytes per pixel; only the first of each four is
            // read, and it is copied to red, green and blue with full alpha.
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(qr[i * 4], qr[i * 4], qr[i * 4], 255);
        }
        tex.SetPixels32(pixels);
        // Creates the data folder in case no run has written to it yet.
        Directory.CreateDirectory(app.DataDir);
        string file = Path.Combine(app.DataDir, name + ".png");
        File.WriteAllBytes(file, tex.EncodeToPNG());
        // The returned command points the player's camera at the file.
        return "camera " + file + "\n";
    }

    [Fact]
    public void ScanningAProductCodeOpensItsDetailAndBackReturnsToTheMenu()
    {
        using (var app = new AppRun().StartServer())
        {
            // A blank picture replaces the code before the detail is closed; back on the scan
            // screen, go_back_btn returns to the menu and stops the camera.
            string output = app.Play(PagesTests.Start + Scan + Picture(app, "p1", Site + "product#P000000001") + "wait 1\nshow Canvas/Product_Detail_UI\n" +
                Picture(app, "blank", null) + "tap Canvas/Product_Detail_UI/back_Btn\nwait 0.5\nshow Canvas/Scan_UI/go_back_btn\ntap Canvas/Scan_UI/go_back_btn\n" +
                "show Canvas/Scan_UI\nshow Canvas/MainUI/Main_menu_UI/code_ok_Btn\n");
            Assert.Contains("product_Name \"Oak Sofa\"", AppRun.Part(output, "show Canvas/Product_Detail_UI"));
            Assert.False(Output.Hidden(output, "Canvas/Scan_UI/go_back_btn"));
            Assert.True(Output.Hidden(output, "Canvas/Scan_UI"));
            Assert.False(Output.Hidden(output, "Canvas/MainUI/Main_menu_UI/code_ok_Btn"));
            Assert.Contains("[device] Camera stopped", AppRun.Part(output, "tap Canvas/Scan_UI/go_back_btn"));
        }
    }

    // The text picks the route: "product", else "picture", else a '#' (a product); the code is what follows the
    // last '#'. A foreign, unknown or withdrawn code gives its note and scanning goes on with the next picture.
    [Fact]
    public void ScanRoutesEachCodeByItsText()
    {
        using (var app = new AppRun().StartServer())
        {
            // The blank picture is written once and its command reused after each code.
            string blank = Picture(app, "blank", null);
            // Each bad code gets 0.6 s to be read, then a blank picture and the note show, then
            // 1.2 s before the next code.
            string output = app.Play(PagesTests.Start + Scan + blank +
                Picture(app, "hello", "hello") + "wait 0.6\n" + blank + Note + "wait 1.2\n" +
                Picture(app, "unknown", Site + "product#X000000000") + "wait 0.6\n" + blank + Note + "wait 1.2\n" +
                Picture(app, "withdrawn", Site + "product#P000000008") + "wait 0.6\n" + blank + Note + "wait 1.2\n" +
                Picture(app, "other", "http://shop.example/item#P000000003") + "wait 1\n" + blank + "show Canvas/Product_Detail_UI/product_Name\n" +
                "tap Canvas/Product_Detail_UI/back_Btn\nwait 0.5\n" +
                Picture(app, "w1", Site + "picture#W000000001") + "wait 1\n" + blank + "show Canvas/Picture_Detail_UI/product_Name\n" +
                "key Escape\nwait 0.1\nshow Canvas/Picture_Detail_UI\nkey Escape\nwait 0.1\nshow Canvas/Scan_UI\nshow Canvas/MainUI/Main_menu_UI/code_ok_Btn\n");
            Assert.Contains("\"请扫描正确的二维码!\"", AppRun.Part(output, Note.Trim(), 1));
            Assert.Contains("\"产品信息错误 ！\"", AppRun.Part(output, Note.Trim(), 2));
            Assert.Contains("\"商品已经下架，请联系商家处理！\"", AppRun.Part(output, Note.Trim(), 3));
            Assert.Contains("\"Walnut Coffee Table\"", AppRun.Part(output, "show Canvas/Product_Detail_UI/product_Name"));
            Assert.Contains("\"Sunrise Canvas\"", AppRun.Part(output, "show Canvas/Picture_Detail_UI/product_Name"));
            Assert.True(Output.Hidden(output, "Canvas/Picture_Detail_UI"));
            Assert.True(Output.Hidden(output, "Canvas/Scan_UI"));
            Assert.False(Output.Hidden(output, "Canvas/MainUI/Main_menu_UI/code_ok_Btn"));
        }
    }

    [Fact]
    public void ScanningOfflineAsksToCheckTheNetwork()
    {
        using (var app = new AppRun())
        {
            // The same MainUIbtn tap as in the offline feedback test comes before the scan.
            string output = app.Play(PagesTests.Start + "tap MainUIbtn\n" + Scan + Picture(app, "p1", Site + "product#P000000001") + "wait 1\n" + Note);
            Assert.Contains("\"请扫描正确的二维码或者检查网络\"", AppRun.Part(output, Note.Trim()));
        }
    }

    [Fact]
    public void ProductCodeOpensThatProduct()
    {
        using (var app = new AppRun().StartServer())
        {
            // P000000001 has the required ten characters.
            string output = app.Play(PagesTests.Start + "type Canvas/MainUI/Main_menu_UI/code_input P000000001\ntap Canvas/MainUI/Main_menu_UI/code_ok_Btn\nwait 1\n" +
                Note + "show Canvas/Product_Detail_UI\n");
            Assert.True(Output.Hidden(output, "Canvas/MainUI/Wrong_code_news"));
            Assert.Contains("product_Name \"Oak Sofa\"", AppRun.Part(output, "show Canvas/Product_Detail_UI"));
        }
    }

    // A code must have 10 characters (else the field is cleared); the server must know it and sell it.
    [Fact]
    public void ProductCodeOfWrongLengthUnknownOrWithdrawnGivesItsNote()
    {
        using (var app = new AppRun().StartServer())
        {
            const string code = "Canvas/MainUI/Main_menu_UI/code_input";
            string output = app.Play(PagesTests.Start +
                "type " + code + " P0001\ntap Canvas/MainUI/Main_menu_UI/code_ok_Btn\n" + Note + "show " + code + "\nwait 1\n" +
                "type " + code + " X000000000\ntap Canvas/MainUI/Main_menu_UI/code_ok_Btn\nwait 0.6\n" + Note + "wait 1\n" +
                "type " + code + " P000000008\ntap Canvas/MainUI/Main_menu_UI/code_ok_Btn\nwait 0.6\n" + Note + "show Canvas/Product_Detail_UI\n");
            Assert.Contains("\"请输入正确的识别码\"", AppRun.Part(output, Note.Trim(), 1));
            Assert.Contains("input=\"\"", AppRun.Part(output, "show " + code));
            Assert.Contains("\"产品信息错误 ！\"", AppRun.Part(output, Note.Trim(), 2));
            Assert.Contains("\"商品已经下架，请联系商家处理！\"", AppRun.Part(output, Note.Trim(), 3));
            // The withdrawn code opens no detail panel.
            Assert.True(Output.Hidden(output, "Canvas/Product_Detail_UI"));
        }
    }
}
