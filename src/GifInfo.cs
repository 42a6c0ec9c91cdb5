/*
 * Groups a GIF's frame textures, width, height and loop count, which starts at -1.
 */
using System.Collections.Generic;
using UniGif;

public class GifInfo
{
    public List<GifTexture> GifTexList;
    public int width;
    public int height;
    public int loopCount = -1;
}
