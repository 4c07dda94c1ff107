using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;

namespace GIFSlideshow
{
    public class SplitTransition : Effects
    {
        WriteableBitmap _wbEffect;
        Image iamgecur = new Image();
        Image iamgecur2 = new Image();

        WriteableBitmap _LeftwBitmap;
        WriteableBitmap _RightwBitmap;
        TranslateTransform _translateLeft = new TranslateTransform();
        TranslateTransform _translateRight = new TranslateTransform();
        Image iamgeBg;
        int _iRollPos;
        public override WriteableBitmap getCurrentBitmap(System.Windows.Media.Imaging.WriteableBitmap bgWbitmamp, System.Windows.Media.Imaging.WriteableBitmap EffectWBitmap)
        {
            if (iamgeBg == null)
            {
                iamgeBg = new Image();
                iamgeBg.Source = EffectWBitmap;
                iamgeBg.Width = EffectWBitmap.PixelWidth;
                iamgeBg.Height = EffectWBitmap.PixelHeight;
                getLeftRightBitmap(bgWbitmamp);
            }

            getEffectBitmap(bgWbitmamp);
            return _wbEffect;
        }

        private void getEffectBitmap(WriteableBitmap EffectWBitmap)
        {
            _wbEffect = new WriteableBitmap(EffectWBitmap.PixelWidth, EffectWBitmap.PixelHeight);
            _wbEffect.Render(iamgeBg, null);
            _wbEffect.Invalidate();


            _translateLeft.X = -_iRollPos;
            _translateLeft.Y = 0;
            iamgecur.Source = _LeftwBitmap;
            _wbEffect.Render(iamgecur, _translateLeft);
            _wbEffect.Invalidate();


            _translateRight.X = _iRollPos +EffectWBitmap.PixelWidth/2;
            _translateRight.Y = 0;
            iamgecur2.Source = _RightwBitmap;
            _wbEffect.Render(iamgecur2, _translateRight);
            _wbEffect.Invalidate();

            _iRollPos += (int)((double)((double)EffectWBitmap.PixelWidth / 2.0f) / 4.9);
        }

        private void getLeftRightBitmap(WriteableBitmap bmp)
        {
            Image iamge = new Image();
            iamge.Source = bmp;
            int _width = bmp.PixelWidth / 2;

            _LeftwBitmap = new WriteableBitmap(_width, bmp.PixelHeight);
            _LeftwBitmap.Render(iamge, null);
            _LeftwBitmap.Invalidate();

            _RightwBitmap = new WriteableBitmap(_width, bmp.PixelHeight);
            TranslateTransform trans = new TranslateTransform();
            trans.X = -_width;
            trans.Y = 0;

            _RightwBitmap.Render(iamge, trans);
            _RightwBitmap.Invalidate();
        }
    }
}
