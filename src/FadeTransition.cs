/*
 * Cross-fades from a background bitmap to an effect bitmap over successive calls to
 * getCurrentBitmap. The first call scales the background to the effect bitmap's pixel size and
 * caches it. Each call then lowers a weight that starts at six, and SetAlpha mixes every pixel as
 * background times weight/6 plus effect times the remainder. The weight stops at zero, so from the
 * sixth call on the output equals the effect bitmap, and an instance never fades back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace GIFSlideshow
{
    public class FadeTransition : Effects
    {
        /// <summary>
        /// Counts down from 6 toward 0; divided by 6 it gives the background's share in the blend.
        /// </summary>
        private double _dAlpha = 6;
        WriteableBitmap _wbEffect;

        Image imageBg;
        WriteableBitmap _wbBg;

        public override WriteableBitmap getCurrentBitmap(System.Windows.Media.Imaging.WriteableBitmap bgBitmap, System.Windows.Media.Imaging.WriteableBitmap EffectBitmap)
        {

            // Built once, so later calls reuse the cached background even if a different bgBitmap
            // is passed.
            if (imageBg == null)
            {
                imageBg = new Image();
                imageBg.Source = bgBitmap;
                imageBg.Width = EffectBitmap.PixelWidth;
                imageBg.Height = EffectBitmap.PixelHeight;
                imageBg.Stretch = Stretch.Fill;

                _wbBg = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
                // Stretch.Fill at the effect bitmap's size makes _wbBg pixel-aligned with
                // EffectBitmap, which the shared index i in SetAlpha relies on.
                _wbBg.Render(imageBg, null);
                _wbBg.Invalidate();

            }

            // The first call gives 5, so successive frames use 5/6, 4/6 and so on down to 0.
            _dAlpha--;

            if (_dAlpha < 0)
                _dAlpha = 0;

            getCurrentEffect(EffectBitmap);

            return _wbEffect;
        }

        private void getCurrentEffect(WriteableBitmap EffectBitmap)
        {
            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
            _wbEffect.Render(imageBg, null);
            _wbEffect.Invalidate();
            SetAlpha(EffectBitmap);
        }

        private WriteableBitmap SetAlpha(WriteableBitmap _WbSource)
        {
            _wbEffect = new WriteableBitmap(_WbSource.PixelWidth, _WbSource.PixelHeight);
            // Example: a weight of 3 gives dScale 0.5, so a background red of 200 and an effect
            // red of 100 blend to 150.
            double dScale = _dAlpha / 6;
            for (int y = 0; y < _WbSource.PixelHeight; y++)
            {
                for (int x = 0; x < _WbSource.PixelWidth; x++)
                {
                    int i = y * _WbSource.PixelWidth + x;
                    int iColor = _wbBg.Pixels[i];
                    int iColor2 = _WbSource.Pixels[i];
                    
                    int iB = iColor & 0xFF;
                    iColor >>= 8;
                    int iG = iColor & 0xFF;
                    iColor >>= 8;
                    int iR = iColor & 0xFF;
                    iColor >>= 8;

                    int iBSource = iColor2 & 0xFF;
                    iColor2 >>= 8;
                    int iGSource = iColor2 & 0xFF;
                    iColor2 >>= 8;
                    int iRSource = iColor2 & 0xFF;
                    iColor2 >>= 8;

                    int iNewR = (int)(iR * dScale + iRSource * (1 - dScale));
                    int iNewG = (int)(iG * dScale + iGSource * (1 - dScale));
                    int iNewB = (int)(iB * dScale + iBSource * (1 - dScale));

                    // Alpha is forced to opaque, whatever alpha the inputs have.
                    int iNewColor = iNewB | iNewG << 8 | iNewR<< 16 | unchecked((int)0xff000000);
                    _wbEffect.Pixels[i] = iNewColor;
                }
            }
            _wbEffect.Invalidate();

            return _wbEffect;
        }
    }
}
