/*
 * Draws one frame per call of a horizontal grow: the old picture as a stretched backdrop, then the
 * new picture squeezed horizontally about its centre, with the squeeze relaxing by one sixth on
 * each call. The scale is kept in the instance, so each transition needs a fresh instance called
 * once per frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace GIFSlideshow
{
    public class RowGrowTransition : Effects
    {
        private ScaleTransform scale = new ScaleTransform();
        public RowGrowTransition()
        {
            
        }

       
        private WriteableBitmap _wbEffect;
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            if (imageBg == null)
            {
                imageBg = new Image();
                imageBg.Source = bgBitmap;
                imageBg.Width = EffectBitmap.PixelWidth;
                imageBg.Height = EffectBitmap.PixelHeight;
                imageBg.Stretch = Stretch.Fill;
                
                // The width cancels out, so the step is always 1/6. After six calls the scale is
                // about 1.0 and the picture spans the full width.
                _dScale = EffectBitmap.PixelWidth / 6.0 / EffectBitmap.PixelWidth;
                
            }
            getCurrentEffect(EffectBitmap);
            return _wbEffect;
        }

        private Image imageBg, image;
    
        private double _dScale;
        
        private double _currentScale = 0;
        /// <summary>
        /// 计算效果需要截图
        /// </summary>
        /// <param name="EffectBitmap"></param>
        private void getCurrentEffect(WriteableBitmap EffectBitmap)
        {
            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

            _wbEffect.Render(imageBg, null);
            _wbEffect.Invalidate();
            
            // The foreground Image is built once and reused for every later frame.
            if (image == null)
            {
                image = new Image();
                
                image.Source = EffectBitmap;
                
            }
            _currentScale += _dScale;
            
            // This is integer division, so a picture 101 pixels wide scales about x = 50.
            scale.CenterX = EffectBitmap.PixelWidth / 2;
            scale.ScaleX = _currentScale;
            _wbEffect.Render(image, scale);
            _wbEffect.Invalidate();
        }
    
    }
}
