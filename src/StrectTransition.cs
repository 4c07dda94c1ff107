/*
 * Draws one skew-and-turn frame per call. The old picture is rendered as a backdrop, then the new
 * picture, hosted in a Canvas, is drawn under a skew followed by a rotation, both pinned to its
 * top-left corner. A counter steps the angle through 80, 65, 45, 25, 10 and 0 degrees over six
 * calls, so the picture swings into place and ends flat. The Canvas, Image and transforms are
 * reused across calls, so one instance serves one transition.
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
    public class StrectTransition : Effects
    {
        private Canvas canvas = new Canvas();
        private Image image = new Image();
        SkewTransform skew = new SkewTransform();
        RotateTransform rotate = new RotateTransform();
        TransformGroup group = new TransformGroup();
        TranslateTransform translate = new TranslateTransform();

        public StrectTransition()
        {
            
        }

        private WriteableBitmap _wbEffect;

        private int _iStep = 0;
        double _dLeftValue = 0;
        private Image imagebg;
        /// <summary>
        /// 抽象的函数，方便后面添加特效
        /// </summary>
        /// <param name="bgBitmap"></param>
        /// <param name="EffectBitmap"></param>
        /// <returns></returns>
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
            if (_dLeftValue == 0) {
                _dLeftValue = EffectBitmap.PixelWidth / 6.0;
            }
            if (imagebg == null)
            {
                imagebg = new Image();
                imagebg.Source = bgBitmap;
                imagebg.Width = bgBitmap.PixelWidth;
                imagebg.Height = bgBitmap.PixelHeight;
            }
            // The backdrop goes in first so the transformed picture covers it; any area the skewed
            // picture leaves uncovered keeps showing the old picture.
            _wbEffect.Render(imagebg, null);
            getCurrentEffect(EffectBitmap);
            _wbEffect.Render(canvas, null);
            _wbEffect.Invalidate();

            return _wbEffect;
        }
        private void getCurrentEffect(WriteableBitmap EffectBitmap)
        {
            // Adding the same element twice to Children throws, so the image is taken out first
            // and re-added below.
            canvas.Children.Remove(image);
            image.Source = EffectBitmap;
            image.Width = EffectBitmap.PixelWidth;
            image.Height = EffectBitmap.PixelHeight;
            // After the sixth call _iStep passes 5 and no branch runs. The group keeps its last
            // 0-degree transforms, so any further frames draw the picture flat.
            if (_iStep == 0)
            {
                SetEffectValue(80);
            }
            else if (_iStep == 1)
            {
                SetEffectValue(65);
            }
            else if (_iStep == 2)
            {
                SetEffectValue(45);
            }
            else if (_iStep == 3)
            {
                SetEffectValue(25);
            }
            else if (_iStep == 4)
            {
                SetEffectValue(10);
            }
            else if (_iStep == 5)
            {
                SetEffectValue(0);
            }
            
            image.RenderTransform = group;
            
            
            canvas.Children.Add(image);
            canvas.Width = EffectBitmap.PixelWidth;
            canvas.Height = EffectBitmap.PixelHeight;
            _iStep++;
        }

        /// <summary>
        /// 倾斜并旋转
        /// </summary>
        /// <param name="iValue">角度</param>
        private void SetEffectValue(int iValue)
        {
            
            
                // Clearing and re-adding keeps the order skew, then rotate. For example, a value
                // of 45 shears the picture 45 degrees vertically and then turns it 45 degrees
                // counter-clockwise, both about (0,0).
                group.Children.Clear();
                skew.CenterX = 0;
                skew.CenterY = 0;
                skew.AngleY = iValue;
                rotate.CenterX = 0;
                rotate.CenterY =0;
                rotate.Angle = -iValue;
                group.Children.Add(skew);
                group.Children.Add(rotate);
            
        }
    
    }
    
}
