/*
 * Slides the effect image down over the background in six frames. Both bitmaps are wrapped in
 * Images on the first call only, so later calls use the passed effect bitmap just for its size.
 * Each call draws the background into a new bitmap, then draws the effect image shifted up by a
 * shrinking multiple of a sixth of its height.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows;

namespace GIFSlideshow
{
    public class DownTransition : Effects
    {
        private int _iOffsetValue = 5;
        TranslateTransform trans = new TranslateTransform();
        private WriteableBitmap _wbEffect = null;
        private double _dHeightOffset = 0;
        private Image imageBg = null;
        private Image imageSource = null;
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            if (imageBg == null)
            {
                imageBg = new Image();
                imageBg.Source = bgBitmap;
                imageSource = new Image();
                imageSource.Source = EffectBitmap;
                _dHeightOffset = EffectBitmap.PixelHeight / 6.0;
               
            }
            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
            _wbEffect.Render(imageBg,null);
            _wbEffect.Invalidate();
            getCurrentEffect();
            return _wbEffect;
        }
        private void getCurrentEffect()
        {
            trans.X = 0;
            // For a 600-pixel height the step is 100, so the first call draws at Y = -500 and the
            // sixth at Y = 0, fully covering the background.
            trans.Y = -_dHeightOffset * _iOffsetValue;
            _wbEffect.Render(imageSource, trans);
            _wbEffect.Invalidate();
            _iOffsetValue--;
        }
    }
}
