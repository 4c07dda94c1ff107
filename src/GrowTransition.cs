/*
 * Works like the row grow but vertically. The old picture is a stretched backdrop, and the new
 * picture is drawn over it with a vertical scale about its centre that rises by one sixth per
 * call. The state is kept in the instance, so use a fresh one per transition, called once per
 * frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace GIFSlideshow
{
    public class GrowTransition : Effects
    {
        private ScaleTransform scale = new ScaleTransform();
        public GrowTransition()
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
                
                // The height cancels out, so the step is always 1/6. The sixth call brings the
                // scale to about 1.0, the full height.
                _dScale = EffectBitmap.PixelHeight / 6.0 / EffectBitmap.PixelHeight;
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
            
            // Built once; later calls reuse this Image.
            if (image == null)
            {
                image = new Image();
                
                image.Source = EffectBitmap;
                
            }
            _currentScale += _dScale;
            
            // This is integer division, so a picture 75 pixels high scales about y = 37.
            scale.CenterY = EffectBitmap.PixelHeight / 2;
            scale.ScaleY = _currentScale;
            _wbEffect.Render(image, scale);
            _wbEffect.Invalidate();
        }
    
    }
}
