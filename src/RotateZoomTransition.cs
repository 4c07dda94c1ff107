/*
 * Draws a spinning, growing copy of the incoming frame over a background for a rotate-zoom
 * transition. The first call captures the background and the per-call scale step. Every call then
 * goes through getCurrentRotateBitmap, which paints the background into a fresh bitmap. It then
 * draws the frame turned 60 degrees further and one sixth larger than before, both about the frame
 * centre. Angle and scale build up in fields, so one instance serves one transition.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Media;
using System.Windows.Controls;

namespace GIFSlideshow
{
    public class RotateZoomTransition:Effects
    {

        private Canvas canvas = new Canvas();
       private WriteableBitmap _wbEffect;
        private Image imageBg;
        private int _iAngle = 0;
        private Image image = new Image();
        private TransformGroup transgroup = new TransformGroup();
        private double _dScale = 1;
        private double _currentScale = 0;


        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {

 
            if (imageBg == null)
            {
                imageBg = new Image();
                imageBg.Source = bgBitmap;
                imageBg.Width = EffectBitmap.PixelWidth;
                imageBg.Height = EffectBitmap.PixelHeight;
                imageBg.Stretch = Stretch.Fill;

                image.Stretch = Stretch.Fill;
                 // Width divided by six and then by width again, so the step is 1/6 for any
                 // nonzero width: the scale reads 1/6, 2/6, and so on, and reaches full size 1.0
                 // on the sixth call.
                 _dScale =EffectBitmap.PixelWidth/6.0/EffectBitmap.PixelWidth;
            }

            getCurrentRotateBitmap(EffectBitmap);

            return _wbEffect;

        }

 
        private void getCurrentRotateBitmap(WriteableBitmap EffectBitmap)
        {

            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
            // The background goes in first so the transformed frame painted next lands on top of
            // it; its source stays the one captured on the first call.
            _wbEffect.Render(imageBg, null);
            _wbEffect.Invalidate();
            image.Source = EffectBitmap;

            // The angle grows by 60 per call: 60, 120, and so on up to 360 on the sixth call, one
            // full turn that leaves the frame upright.
            _iAngle = _iAngle + 60;

            canvas.Children.Add(image);

            RotateTransform transrotate = new RotateTransform();
            // Integer halves, so a 101-pixel-wide frame rotates about x = 50.
            transrotate.CenterX = EffectBitmap.PixelWidth / 2;
            transrotate.CenterY = EffectBitmap.PixelHeight / 2;
            transrotate.Angle = _iAngle;
            _currentScale = _currentScale + _dScale;
           
            transgroup.Children.Add(transrotate);
            ScaleTransform scaletrans = new ScaleTransform();
            scaletrans.CenterX = EffectBitmap.PixelWidth/2; 
            scaletrans.CenterY = EffectBitmap.PixelHeight/2;
            scaletrans.ScaleX = _currentScale;
            scaletrans.ScaleY = _currentScale;
            transgroup.Children.Add(scaletrans);
        
            _wbEffect.Render(image, transgroup);

 
            _wbEffect.Invalidate();




            // Both transforms come out again so the shared group is empty at the next call;
            // otherwise old rotations and scales would stack onto the new ones.
            transgroup.Children.Remove(scaletrans);
            transgroup.Children.Remove(transrotate);



            canvas.Children.Remove(image);

          
        }

    }
}
