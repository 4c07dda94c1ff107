/*
 * Reveals the new picture inside a growing ellipse drawn over the old one. On the first call the
 * new picture is JPEG-encoded and decoded into a BitmapImage that fills the ellipse through an
 * ImageBrush, and the old picture becomes a stretched backdrop. Each call then renders the
 * backdrop, enlarges the ellipse by a fixed step about the frame centre, and renders the ellipse
 * on top.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.IO;
using ViscomsoftImageExt.IO.Jpeg;


using System.Windows.Controls.Primitives;

namespace GIFSlideshow
{
    public class CircleTransition : Effects
    {
        private Ellipse ellipse = new Ellipse();
        private ScaleTransform scale = new ScaleTransform();
        public CircleTransition()
        {
            
        }
        private WriteableBitmap _wbEffect;
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            if (imageBg == null)
            {
                JpegEncoder jpgencoder = new JpegEncoder();
                string strBase64 = jpgencoder.EncodeToString(EffectBitmap);
                // The encoder's string output is Base64, so it is decoded back to JPEG bytes
                // before BitmapImage can read it.
                byte[] bJpeg = Convert.FromBase64String(strBase64);

                MemoryStream streamJpeg = new MemoryStream(bJpeg);
                BitmapImage img = new BitmapImage();
                img.SetSource(streamJpeg);
                _imagebrush.ImageSource = img;
                streamJpeg.Dispose();
                streamJpeg.Close();

                imageBg = new Image();
                imageBg.Source = bgBitmap;
                imageBg.Width = EffectBitmap.PixelWidth;
                imageBg.Height = EffectBitmap.PixelHeight;
                imageBg.Stretch = Stretch.Fill;
                // The height cancels out, giving a step of 1/4.8, about 0.208.
                _dScale = EffectBitmap.PixelHeight / 4.8 / EffectBitmap.PixelHeight;
                // The ellipse starts inscribed in the full frame. Its growth comes from the
                // ScaleTransform, not from these sizes.
                ellipse.Width = EffectBitmap.PixelWidth;
                ellipse.Height = EffectBitmap.PixelHeight;
            }
            getCurrentEffect(EffectBitmap);
            return _wbEffect;
        }

        /// <summary>
        /// Resizes the ellipse directly and also advances _currentScale, so calling it together
        /// with getCurrentEffect would double the growth per frame.
        /// </summary>
        private void setEllipseSize(WriteableBitmap EffectBitmap)
        {
            
            _currentScale += _dScale;
            ellipse.Width = EffectBitmap.PixelWidth * _currentScale;
            ellipse.Height = EffectBitmap.PixelHeight * _currentScale;
        }
        /// <summary>
        /// Starts at 0.1, so frame n uses 0.1 + n × 0.208: about 0.31 on frame 1 and 1.14 on frame
        /// 5. The inscribed ellipse reaches the frame corners only at a scale of √2, which happens
        /// from frame 7.
        /// </summary>
        private double _currentScale=0.1;
        private ImageBrush _imagebrush = new ImageBrush();

        /// <summary>
        /// 计算效果需要截图
        /// </summary>
        /// <param name="EffectBitmap"></param>
        private void getCurrentEffect(WriteableBitmap EffectBitmap)
        {
            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

            _wbEffect.Render(imageBg, null);
            _wbEffect.Invalidate();

            ellipse.Fill = _imagebrush;
            _currentScale += _dScale;
            scale.CenterX = EffectBitmap.PixelWidth / 2;
            scale.CenterY = EffectBitmap.PixelHeight / 2;
            scale.ScaleY = _currentScale;
            scale.ScaleX = _currentScale;
            _wbEffect.Render(ellipse, scale);
            _wbEffect.Invalidate();
        }

        private Image imageBg;
        private double _dScale;
    
    }
}
