// Stand-in for the QR code asset's encoder component; the code is made by the NuGet package ZXing.Net.
using System;
using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

public class QRCodeEncodeController : MonoBehaviour
{
    public delegate void QREncodeFinished(Texture2D tex);
    public event QREncodeFinished onQREncodeFinished;

    const int Size = 256;

    /// <summary>Draws the text's QR code in black on white into a new texture and raises onQREncodeFinished with it.
    /// Returns 0, or -1 when the text cannot be encoded (such as an empty text).</summary>
    public int Encode(string valueStr)
    {
        BitMatrix matrix;
        try
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            hints[EncodeHintType.MARGIN] = 1;
            matrix = new QRCodeWriter().encode(valueStr, BarcodeFormat.QR_CODE, Size, Size, hints);
        }
        catch (Exception e)
        {
            Debug.LogError("[QRCode] cannot encode \"" + valueStr + "\": " + e.Message);
            return -1;
        }
        Color32 black = new Color32(0, 0, 0, 255);
        Color32 white = new Color32(255, 255, 255, 255);
        int w = matrix.Width, h = matrix.Height;
        Color32[] pixels = new Color32[w * h];
        // Unity's rows run from the bottom up; the matrix's from the top down.
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                pixels[(h - 1 - y) * w + x] = matrix[x, y] ? black : white;
        Texture2D tex = new Texture2D(w, h, TextureFormat.RGBA32, false);
        tex.SetPixels32(pixels, 0);
        tex.Apply();
        if (onQREncodeFinished != null)
            onQREncodeFinished(tex);
        return 0;
    }
}
