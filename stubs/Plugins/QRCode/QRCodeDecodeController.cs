// Stand-in for the QR code asset's scanner component; codes are read by the NuGet package ZXing.Net.
using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

/// <summary>
/// Runs the device camera while it works. onQRScanFinished is raised for each new camera frame that holds a code.
/// </summary>
public class QRCodeDecodeController : MonoBehaviour
{
    public delegate void QRScanFinished(string str);
    public event QRScanFinished onQRScanFinished;

    WebCamTexture _camera;

    void OnEnable()
    {
        Reset();
    }

    void Update()
    {
        if (_camera == null || !_camera.didUpdateThisFrame)
            return;
        Texture2D frame = new Texture2D(_camera.width, _camera.height);
        frame.SetPixels32(_camera.GetPixels32());
        string text = DecodeByStaticPic(frame);
        if (text != null && onQRScanFinished != null)
            onQRScanFinished(text);
    }

    /// <summary>Starts (again) to scan the camera's frames.</summary>
    public void Reset()
    {
        if (_camera == null)
            _camera = new WebCamTexture(640, 480);
        _camera.Play();
    }

    public void StopWork()
    {
        if (_camera != null)
            _camera.Stop();
    }

    /// <summary>The text of the QR code in the picture, or null when it holds none.</summary>
    public static string DecodeByStaticPic(Texture2D tex)
    {
        int w = tex.width, h = tex.height;
        byte[] luminance = new byte[w * h];
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                Color32 c = tex.GetPixelBilinear((x + 0.5f) / w, (y + 0.5f) / h);
                // Unity's rows run from the bottom up; the reader's from the top down.
                luminance[(h - 1 - y) * w + x] = (byte)((c.r * 299 + c.g * 587 + c.b * 114) / 1000);
            }
        }
        BinaryBitmap bitmap = new BinaryBitmap(new HybridBinarizer(new RGBLuminanceSource(luminance, w, h, RGBLuminanceSource.BitmapFormat.Gray8)));
        Dictionary<DecodeHintType, object> hints = new Dictionary<DecodeHintType, object>();
        hints[DecodeHintType.TRY_HARDER] = true;
        Result result = new QRCodeReader().decode(bitmap, hints);
        return result == null ? null : result.Text;
    }
}
