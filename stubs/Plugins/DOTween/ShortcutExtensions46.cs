// Stand-in for DOTween's UI module (DG.Tweening ShortcutExtensions46): fading an Image or Text.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        /// <summary>Tweens the alpha of the graphic's colour from its current value to endValue.</summary>
        static TweenerCore<Color, Color, ColorOptions> Fade(Graphic target, float endValue, float duration)
        {
            return DOTween.To(new TweenerCore<Color, Color, ColorOptions>(), target, duration, () =>
            {
                float a = ((Color32)target.color).a / 255f;
                return p =>
                {
                    Color32 c = target.color;
                    c.a = (byte)Math.Round(255 * Math.Clamp(a + (endValue - a) * p, 0f, 1f));
                    target.color = c;
                };
            });
        }
    }
}
