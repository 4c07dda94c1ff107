/*
 * Splits the background bitmap into left and right halves that slide apart to reveal the effect
 * bitmap. The first call wraps the effect bitmap in an Image and cuts the halves. Each call draws
 * the effect bitmap full size, draws the left half shifted left and the right half shifted right
 * by a growing offset, and then advances that offset.
 */
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;

namespace GIFSlideshow
{
    public class SplitTransition : Effects
    {
        WriteableBitmap _wbEffect;
        Image imageLeft = new Image();
        Image imageRight = new Image();

        WriteableBitmap _LeftwBitmap;
        WriteableBitmap _RightwBitmap;
        TranslateTransform _translateLeft = new TranslateTransform();
        TranslateTransform _translateRight = new TranslateTransform();
        Image imageBg;
        /// <summary>
        /// Offset in pixels; it is zero on the first frame, so the background starts whole.
        /// </summary>
        int _iRollPos;
        public override WriteableBitmap getCurrentBitmap(System.Windows.Media.Imaging.WriteableBitmap bgWBitmap, System.Windows.Media.Imaging.WriteableBitmap EffectWBitmap)
        {
            if (imageBg == null)
            {
                imageBg = new Image();
                imageBg.Source = EffectWBitmap;
                imageBg.Width = EffectWBitmap.PixelWidth;
                imageBg.Height = EffectWBitmap.PixelHeight;
                getLeftRightBitmap(bgWBitmap);
            }

            getEffectBitmap(bgWBitmap);
            return _wbEffect;
        }

        private void getEffectBitmap(WriteableBitmap bgWBitmap)
        {
            _wbEffect = new WriteableBitmap(bgWBitmap.PixelWidth, bgWBitmap.PixelHeight);
            _wbEffect.Render(imageBg, null);
            _wbEffect.Invalidate();


            _translateLeft.X = -_iRollPos;
            _translateLeft.Y = 0;
            imageLeft.Source = _LeftwBitmap;
            _wbEffect.Render(imageLeft, _translateLeft);
            _wbEffect.Invalidate();


            _translateRight.X = _iRollPos +bgWBitmap.PixelWidth/2;
            _translateRight.Y = 0;
            imageRight.Source = _RightwBitmap;
            _wbEffect.Render(imageRight, _translateRight);
            _wbEffect.Invalidate();

            // The step is half the width divided by 4.9, truncated. A width of 640 gives 65, so
            // offsets run 0, 65, ..., 325, and the halves clear the 320-pixel half width on the
            // sixth call.
            _iRollPos += (int)((double)bgWBitmap.PixelWidth / 2.0f / 4.9);
        }

        private void getLeftRightBitmap(WriteableBitmap bmp)
        {
            Image image = new Image();
            image.Source = bmp;
            int _width = bmp.PixelWidth / 2;

            _LeftwBitmap = new WriteableBitmap(_width, bmp.PixelHeight);
            _LeftwBitmap.Render(image, null);
            _LeftwBitmap.Invalidate();

            _RightwBitmap = new WriteableBitmap(_width, bmp.PixelHeight);
            // Shifting left by half the width puts the right half at the origin of the half-width
            // bitmap.
            TranslateTransform trans = new TranslateTransform();
            trans.X = -_width;
            trans.Y = 0;

            _RightwBitmap.Render(image, trans);
            _RightwBitmap.Invalidate();
        }
    }
}
