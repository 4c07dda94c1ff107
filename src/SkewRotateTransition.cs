/*
 * Grows a small copy of the incoming frame from the centre of a background while it unskews, over
 * six calls. The first call sets up a canvas holding the background and a one-sixth-size image
 * centred on it. Every call then runs getCurrentEffect to set that step's skew and scale, and
 * renders the canvas into a new bitmap.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;


namespace GIFSlideshow
{
    public class SkewRotateTransition:Effects
    {


        private Canvas canvas = new Canvas();
        private Image imageBg = new Image();

        private WriteableBitmap _wbEffect;
        private Image imageSource;
        private SkewTransform skew = new SkewTransform();
        private TranslateTransform trans = new TranslateTransform();
        private ScaleTransform scale = new ScaleTransform();
        private TransformGroup group = new TransformGroup();
 
        /// <summary>
        /// Step counter, 1 on the first call; it picks the skew angle.
        /// </summary>
        private int iPage = 1;
        /// <summary>
        /// Scale for the current call: 1, 2, up to 6, where 6 brings the one-sixth image up to full
        /// frame size.
        /// </summary>
        private double _dScale = 1;

        private double _dCurrentWidth;
        private double _dCurrentHeight;
        private double _dCenterX;
        private double _dCenterY;

        
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {

            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

            if (imageSource == null)
            {
                imageSource = new Image();
                imageSource.Source = EffectBitmap;
                 // Example: a 600 x 300 frame gives a 100 x 50 image, placed at left 250 and top
                 // 125 so its centre sits at the frame centre (300,150).
                 _dCurrentWidth = EffectBitmap.PixelWidth /6.0;
                 _dCurrentHeight = EffectBitmap.PixelHeight / 6.0;

                imageSource.Width = _dCurrentWidth;
                imageSource.Height = _dCurrentHeight;

                imageBg.Source = bgBitmap;
           
                canvas.Children.Add(imageBg);
                canvas.Children.Add(imageSource);
                canvas.Width = EffectBitmap.PixelWidth;
                canvas.Height = EffectBitmap.PixelHeight;

                _dCenterX = EffectBitmap.PixelWidth / 2.0;
                _dCenterY = EffectBitmap.PixelHeight / 2.0;

                // The skew pivots on the image's top-left corner.
                skew.CenterX = 0;
                skew.CenterY = 0;

                scale.CenterX = _dCurrentWidth / 2.0;  //Scale原始位置设为图片中心
                scale.CenterY = _dCurrentHeight / 2.0;

                imageSource.SetValue(Canvas.LeftProperty,_dCenterX-_dCurrentWidth/2.0);
                imageSource.SetValue(Canvas.TopProperty, _dCenterY - _dCurrentHeight/2.0);
            }
 
            this.getCurrentEffect();
            _wbEffect.Render(canvas, null);
            _wbEffect.Invalidate();
            return _wbEffect;
        }

 
        private void getCurrentEffect()
        {
            // Taken out and added back so the group holds skew followed by scale just once each,
            // instead of gaining copies every call.
            group.Children.Remove(skew); 
            group.Children.Remove(scale);


            // AngleY rises from -50 to 0 in steps of 10; after the sixth call no branch matches
            // and the angle stays at 0.
            if (iPage == 1)
            {
                skew.AngleY = -50;
            }
            else if (iPage == 2)
            {
                skew.AngleY = -40;
            }
            else if (iPage == 3)
            {
                skew.AngleY = -30;
            }
            else if (iPage == 4)
            {
                skew.AngleY = -20;
            }
            else if (iPage == 5)
            {
                skew.AngleY = -10;
            }
            else if (iPage == 6)
            {
                skew.AngleY = 0;
            }

            scale.ScaleX = _dScale;
            scale.ScaleY = _dScale;

            group.Children.Add(skew);
            group.Children.Add(scale);

            imageSource.RenderTransform = group;

            // Both advance for the next call; the scale keeps rising past 6 if more calls come.
            iPage++;
            _dScale++;
        }


    }
}
