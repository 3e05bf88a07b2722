// Stand-in for the Vuforia SDK's camera: focus modes, frame formats and camera images taken from the picture file the player's `camera FILE` command sets (CameraDevice.SetImageFile).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Vuforia
{
    // A camera frame: Pixels holds Height rows of Stride bytes, top row first, each pixel in PixelFormat
    // (RGB888: r g b, RGBA8888: r g b a, GRAYSCALE: one luminance byte).
    public class Image
    {
        public enum PIXEL_FORMAT { UNKNOWN_FORMAT, RGB888, RGBA8888, GRAYSCALE }

        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public int Stride { get; internal set; }
        public byte[] Pixels { get; internal set; }
        public PIXEL_FORMAT PixelFormat { get; internal set; }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public struct VideoModeData
        {
            public int width;
            public int height;
            public float frameRate;
        }

        public static CameraDevice Instance { get; } = new CameraDevice();

        readonly HashSet<Image.PIXEL_FORMAT> mFormats = new HashSet<Image.PIXEL_FORMAT>();
        Texture2D mPicture;
        bool mInitialized, mStarted;

        // What the camera sees from now on: the picture in the given image file (PNG or JPG).
        public static void SetImageFile(string path)
        {
            var tex = new Texture2D(2, 2);
            if (!tex.LoadImage(File.ReadAllBytes(path))) throw new InvalidDataException("not an image: " + path);
            Instance.mPicture = tex;
        }

        public bool Init() { mInitialized = true; return true; }
        public bool Start()
        {
            if (!mInitialized) return false;
            if (!mStarted) Application.Device("Camera started");
            mStarted = true;
            return true;
        }
        public bool Stop()
        {
            if (mStarted) Application.Device("Camera stopped");
            mStarted = false;
            return true;
        }

        public bool SetFocusMode(FocusMode mode)
        {
            Application.Device("Camera focus mode " + mode);
            return true;
        }

        // Turns delivery of frames in the format on or off; the camera delivers RGB888, RGBA8888 and GRAYSCALE.
        public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled)
        {
            if (format == Image.PIXEL_FORMAT.UNKNOWN_FORMAT) return false;
            if (enabled) mFormats.Add(format); else mFormats.Remove(format);
            return true;
        }

        // The picture's size, or the camera's 1280x720 before any picture is set.
        public VideoModeData GetVideoMode()
        {
            return new VideoModeData { width = mPicture != null ? mPicture.width : 1280, height = mPicture != null ? mPicture.height : 720, frameRate = 30f };
        }

        // The current frame in a registered format; null while the camera is stopped or sees no picture.
        public Image GetCameraImage(Image.PIXEL_FORMAT format)
        {
            if (!mStarted || mPicture == null || !mFormats.Contains(format)) return null;
            int w = mPicture.width, h = mPicture.height, bpp = format == Image.PIXEL_FORMAT.GRAYSCALE ? 1 : format == Image.PIXEL_FORMAT.RGB888 ? 3 : 4;
            Color32[] src = mPicture.GetPixels32();
            var bytes = new byte[w * h * bpp];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = src[(h - 1 - y) * w + x]; // textures keep rows bottom-up
                    int d = (y * w + x) * bpp;
                    if (bpp == 1) { bytes[d] = (byte)((c.r * 299 + c.g * 587 + c.b * 114) / 1000); continue; }
                    bytes[d] = c.r; bytes[d + 1] = c.g; bytes[d + 2] = c.b;
                    if (bpp == 4) bytes[d + 3] = c.a;
                }
            return new Image { Width = w, Height = h, Stride = w * bpp, Pixels = bytes, PixelFormat = format };
        }
    }
}
