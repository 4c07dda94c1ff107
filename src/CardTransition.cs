/*
 * Draws a card flip, one frame per call, with a PlaneProjection turning about the horizontal axis
 * in 30-degree steps. The first three calls turn the old picture to 30, 60 and 90 degrees. The
 * next three show a flipped copy of the new picture at 120, 150 and 180 degrees, so the card
 * appears to carry the new picture on its back. Only the card is rendered, with no backdrop.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;


namespace GIFSlideshow
{
    public class CardTransition : Effects
    {
        private Canvas canvas = new Canvas();
        private Image image = new Image();
        private PlaneProjection planeproject = new PlaneProjection();
        public CardTransition()
        {
            
        }

        private WriteableBitmap _wbEffect;

        private int _iStep = 0;
        /// <summary>
        /// 抽象的函数，方便后面添加特效
        /// </summary>
        /// <param name="bgBitmap"></param>
        /// <param name="EffectBitmap"></param>
        /// <returns></returns>
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

            // _iStep counts the calls. At 90 degrees, on the third call, the card is edge-on and
            // almost nothing shows.
            if (_iStep < 3)
            {
                getCurrentEffect(bgBitmap);
            }
            else
            {
                // Flip returns a new bitmap, so the caller's EffectBitmap is left as it was.
                getCurrentEffect(EffectBitmap.Flip(WriteableBitmapExtensions.FlipMode.Horizontal));
            }

            _wbEffect.Render(canvas, null);
            _wbEffect.Invalidate();

            return _wbEffect;
        }
        private void getCurrentEffect(WriteableBitmap EffectBitmap)
        {
            canvas.Children.Remove(image);
            image.Source = EffectBitmap;
            image.Width = EffectBitmap.PixelWidth;
            image.Height = EffectBitmap.PixelHeight;
            // Past step 5 no branch runs, and RotationX stays at 180.
            if (_iStep == 0)
            {
                planeproject.RotationX = 30;
            }
            else if (_iStep == 1)
            {
                planeproject.RotationX = 60;
            }
            else if (_iStep == 2)
            {
                planeproject.RotationX = 90;
            }
            else if (_iStep == 3)
            {
                planeproject.RotationX = 120;
            }
            else if (_iStep == 4)
            {
                planeproject.RotationX = 150;
            }
            else if (_iStep == 5)
            {
                planeproject.RotationX = 180;
            }
            
            planeproject.CenterOfRotationX = EffectBitmap.PixelWidth/2;
            image.Projection = planeproject;
            canvas.Children.Add(image);
            canvas.Width = EffectBitmap.PixelWidth;
            canvas.Height = EffectBitmap.PixelHeight;
            _iStep++;
        }

        
    
    }
    
}
