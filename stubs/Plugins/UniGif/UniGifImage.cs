// Stand-in for UniGif's player component: shows a GifInfo's frames one after another on the RawImage of its object.
using UnityEngine;
using UnityEngine.UI;

namespace UniGif
{
    public class UniGifImage : MonoBehaviour
    {
        GifInfo _gif;
        RawImage _rawImage;
        int _frame;
        int _loopsDone;
        float _frameTime;
        bool _playing;

        /// <summary>Shows the first frame and, with autoPlay, plays the clip: loopCount times, or for ever when it is 0 or less.
        /// A clip that failed to load (null) leaves the image as it is.</summary>
        public void SetGifFromUrl(GifInfo gifInfo, bool autoPlay = true)
        {
            if (gifInfo == null || gifInfo.GifTexList == null || gifInfo.GifTexList.Count == 0)
            {
                Debug.LogWarning("[UniGif] no frames to show on " + name);
                return;
            }
            _gif = gifInfo;
            _frame = 0;
            _loopsDone = 0;
            _frameTime = 0f;
            _playing = autoPlay;
            ShowFrame();
        }

        void ShowFrame()
        {
            if (_rawImage == null)
            {
                _rawImage = GetComponent<RawImage>();
                if (_rawImage == null)
                    _rawImage = gameObject.AddComponent<RawImage>();
            }
            _rawImage.texture = _gif.GifTexList[_frame].texture2d;
        }

        void Update()
        {
            if (!_playing)
                return;
            _frameTime += Time.deltaTime;
            while (_playing && _frameTime >= _gif.GifTexList[_frame].delaySec)
            {
                _frameTime -= _gif.GifTexList[_frame].delaySec;
                if (_frame + 1 < _gif.GifTexList.Count)
                {
                    _frame++;
                }
                else if (_gif.loopCount > 0 && ++_loopsDone >= _gif.loopCount)
                {
                    _playing = false;
                    return;
                }
                else
                {
                    _frame = 0;
                }
                ShowFrame();
            }
        }
    }
}
