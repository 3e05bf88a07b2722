/*
 * Scans QR codes from the Vuforia camera. startScan registers the RGBA frame format and then loops
 * forever: every scan_interval seconds it copies the whole camera frame into a texture, flips it
 * to top-down rows and hands the bytes to a ZXing reader limited to QR codes. The isDecoding flag
 * gates the loop. A successful decode clears it and passes the text to ProductInfoParse. It is set
 * again by startDecodeQR, or when isScanUICurrent finds the scan screen on top with no parse
 * running. Awake must run before startScan, because the reader is built there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
using ZXing;

/// <summary>
/// 二维码识别：从Vuforia相机取帧，用ZXing解码，把结果交给ProductInfoParse解析
/// </summary>
public class BarCodeDecoder : MonoBehaviour
{
    public static BarCodeDecoder instance;

    public float scan_interval = 0.3f;      //两次解码之间的间隔（秒）

    private Vuforia.Image.PIXEL_FORMAT m_PixelFormat = Vuforia.Image.PIXEL_FORMAT.RGBA8888;
    private bool m_RegisteredFormat = false;
    private bool isDecoding = false;
    private BarcodeReaderGeneric reader;

    void Awake()
    {
        instance = this;
        reader = new BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
        reader.Options.TryHarder = true;
    }

    //扫描界面打开期间循环：取一帧并解码，识别到后停止解码，直到startDecodeQR或扫描界面重新成为当前界面
    public IEnumerator startScan()
    {
        if (!m_RegisteredFormat)
        {
            // The result is stored, so a failed registration is tried again on the next startScan
            // call.
            m_RegisteredFormat = CameraDevice.Instance.SetFrameFormat(m_PixelFormat, true);
        }
        startDecodeQR();

        while (true)
        {
            yield return new WaitForSeconds(scan_interval);
            // Checked on every tick, so after a decode the loop re-arms by itself once the scan
            // screen is back on top and parsing has finished.
            if (!isDecoding && isScanUICurrent())
            {
                startDecodeQR();
            }
            // While the component is disabled the loop keeps waiting but grabs no frames.
            if (!isDecoding || !isActiveAndEnabled)
            {
                continue;
            }

            Vuforia.Image image = CameraDevice.Instance.GetCameraImage(m_PixelFormat);
            if (image == null)
            {
                continue;
            }

            // The 2×2 size is only a placeholder; vuforiaCopyCenterToTexture resizes the texture
            // to the copied area.
            Texture2D tex = new Texture2D(2, 2);
            // The rect spans the whole frame, so the full image is copied, not a centre crop.
            vuforiaCopyCenterToTexture(image, tex, new Rect(0, 0, image.Width, image.Height));
            string text = decodeTexture(tex);
            if (text == null)
            {
                continue;
            }

            Debuger.Log("QR code: " + text);
            // Cleared before parsing, so the same code is not decoded and parsed again on the next
            // tick.
            isDecoding = false;
            if (ProductInfoParse.instance != null)
            {
                ProductInfoParse.instance.ProductInfoParseFromURL(text);
            }
            yield return new WaitForSeconds(1f);    //等提示显示完
        }
    }

    //扫描界面是当前界面且没有正在解析的二维码（如不是本应用的二维码、从详情页返回后）
    private bool isScanUICurrent()
    {
        if (UIManager.Instance == null || MainUI.instance == null || UIManager.Instance.GetListLenth() == 0) return false;
        if (ProductInfoParse.instance != null && ProductInfoParse.instance.parseState == ParseStateEnum.Parsing) return false;
        return UIManager.Instance.ui_list[UIManager.Instance.GetListLenth() - 1] == MainUI.instance.Scan_UI;
    }

    public void startDecodeQR()
    {
        isDecoding = true;
    }

    //解码贴图（行从下往上存放）中的二维码，没有则返回null
    private string decodeTexture(Texture2D _tex)
    {
        int w = _tex.width, h = _tex.height;
        Color32[] colors = _tex.GetPixels32();
        byte[] bytes = new byte[w * h * 4];
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // Texture rows run bottom-up, so output row y reads texture row h-1-y; with h=480,
                // output row 0 comes from texture row 479, giving ZXing a top-down image.
                Color32 c = colors[(h - 1 - y) * w + x];
                int d = (y * w + x) * 4;
                bytes[d] = c.r; bytes[d + 1] = c.g; bytes[d + 2] = c.b; bytes[d + 3] = c.a;
            }
        }
        // RGBA32 matches the 4-bytes-per-pixel layout filled above; Decode returns null when no QR
        // code is found.
        Result result = reader.Decode(bytes, w, h, RGBLuminanceSource.BitmapFormat.RGBA32);
        return result == null ? null : result.Text;
    }

    /// <summary>
    /// 把相机帧中_rect（像素，y从第一行算起）范围复制到_tex，_tex大小变为_rect大小，图像正向
    /// </summary>
    public static void vuforiaCopyCenterToTexture(Vuforia.Image _image, Texture2D _tex, Rect _rect)
    {
        // Clamping keeps the area inside the frame with at least 1×1 pixels: with Width 640,
        // rect.x 600 and width 100, x0 is 600 and w becomes 40.
        int x0 = Mathf.Clamp((int)_rect.x, 0, _image.Width - 1);
        int y0 = Mathf.Clamp((int)_rect.y, 0, _image.Height - 1);
        int w = Mathf.Clamp((int)_rect.width, 1, _image.Width - x0);
        int h = Mathf.Clamp((int)_rect.height, 1, _image.Height - y0);
        // Bytes per pixel are 1 for GRAYSCALE, 3 for RGB888 and 4 for every other format.
        int bpp = _image.PixelFormat == Vuforia.Image.PIXEL_FORMAT.GRAYSCALE ? 1 : (_image.PixelFormat == Vuforia.Image.PIXEL_FORMAT.RGB888 ? 3 : 4);

        Color32[] colors = new Color32[w * h];
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // Stride is the byte length of one source row, so the offset uses it rather than
                // Width*bpp.
                int s = (y0 + y) * _image.Stride + (x0 + x) * bpp;
                // A grayscale byte fills all three channels; otherwise the first three bytes are
                // read as R, G and B, and alpha is always 255.
                byte r = _image.Pixels[s];
                //相机帧第一行在上，贴图第一行在下
                colors[(h - 1 - y) * w + x] = bpp == 1 ? new Color32(r, r, r, 255) : new Color32(r, _image.Pixels[s + 1], _image.Pixels[s + 2], 255);
            }
        }
        // Resize has to come before SetPixels32, because the colour array length w*h must match
        // the texture size; Apply then uploads the pixels.
        _tex.Resize(w, h);
        _tex.SetPixels32(colors);
        _tex.Apply();
    }
}
