/*
 * Reveals the target picture inside a circle that widens from the centre, drawn over a copy of the
 * background picture. The first getCurrentBitmap call takes its sizes from EffectBitmap and
 * renders bgBitmap into the working bitmap. Each later call with steps left runs getCurrentEffect,
 * which copies target pixels inside the current radius through setPixels and counts _iOffset down.
 * Copied pixels stay in the working bitmap, so the circle builds up; once the count reaches zero,
 * the target bitmap itself is returned. Progress lives in instance fields that nothing here
 * resets, so one instance serves one transition.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace GIFSlideshow
{
    /// <summary>
    ///  图像圆形聚拢特效
    /// </summary>
    public class CircleFadeTransition : Effects
    {
        private WriteableBitmap _wbEffect;                          // 动画图片
        private Image imagebg;                                      // 像素图片
        private Ellipse ellipse = new Ellipse();                    // 椭圆
        /// <summary>
        /// Remaining animated steps: 4, 3, 2 and 1 each draw one circle, and 0 means the transition
        /// is finished.
        /// </summary>
        private int _iOffset = 4;                                   // 初始间隔
        private double dCenterX;                                    // 中心X坐标
        private double dCenterY;                                    // 中心Y坐标
        private double dWidthOffset;                                // X偏移
        private double dHeightOffset;                               // Y偏移
        private double _dCurrentHeightOffset;                       // 当前Y偏移
        private double _dCurrentWidthOffset;                        // 当前X偏移

        /// <summary>
        /// 获取当前帧的位图信息
        /// </summary>
        /// <param name="bgBitmap">底图</param>
        /// <param name="EffectBitmap">特效图片</param>
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            // Setup runs only on the first call, so later calls must pass bitmaps of the same size
            // as the first.
            if (_wbEffect == null)
            {
                _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

                imagebg = new Image();
                imagebg.Source = bgBitmap;
                _wbEffect.Render(imagebg, null);
                _wbEffect.Invalidate();

                // One tenth of each dimension is the step unit: for a 500x400 picture dWidthOffset
                // is 50, dHeightOffset is 40 and the centre is (250, 200).
                dWidthOffset = ((double)EffectBitmap.PixelWidth) / 2 / 5;            // X偏移
                dHeightOffset = ((double)EffectBitmap.PixelHeight) / 2 / 5;          // Y偏移
                dCenterX = ((double)EffectBitmap.PixelWidth) / 2;                           // 中心X坐标
                dCenterY = ((double)EffectBitmap.PixelHeight) / 2;                          // Y坐标
            }

            if (_iOffset > 0)
            {
                // 动画特效
                getCurrentEffect(EffectBitmap);
            }
            else
            {
                // From here on the caller gets its own EffectBitmap object back, not a copy.
                _wbEffect = EffectBitmap;
            }
            
            return _wbEffect;
        }

        /// <summary>
        /// 获取动画特效
        /// 原理：从中心向外逐次扩大圆形区域，填充特效图片像素。
        /// </summary>
        private void getCurrentEffect(WriteableBitmap EffectBitmap)
        {
            // The scan box is inset by _iOffset steps on each side: for 500x400 at _iOffset 4 it
            // covers rows 160 to 239 and columns 200 to 299, and at _iOffset 1 rows 40 to 359 and
            // columns 50 to 449.
            _dCurrentHeightOffset = dHeightOffset * _iOffset;
            _dCurrentWidthOffset = dWidthOffset * _iOffset;
            for (int iPosY = (int)_dCurrentHeightOffset; iPosY < (EffectBitmap.PixelHeight - (int)_dCurrentHeightOffset); iPosY++)
            {
                for (int iPosX = (int)_dCurrentWidthOffset; iPosX < (EffectBitmap.PixelWidth - (int)_dCurrentWidthOffset); iPosX++)
                {
                    int X_Offset = Math.Abs((int)dCenterX - iPosX);
                    double XX = Math.Pow(X_Offset, 2);

                    int Y_Offset = Math.Abs((int)dCenterY - iPosY);
                    double YY = Math.Pow(Y_Offset, 2);

                    double R = XX + YY;
                    double dR = Math.Sqrt(R);

                    // The radius grows by one height step per call and is measured in Euclidean
                    // distance, giving 40, 80, 120 and then 160 pixels for a picture 400 pixels
                    // high.
                    int iMaskValue = (int)dHeightOffset * (5 - _iOffset);
                    if (!(dR > iMaskValue))
                    {                       
                        setPixels(iPosY, iPosX, EffectBitmap, 1);       // 图片像素填充
                    }
                }
            }

            _wbEffect.Invalidate();
            _iOffset--;

            if (_iOffset < 0)
            {
                _iOffset = 0;
            }
        }

        /// <summary>
        /// 设置像素值
        /// </summary>
        /// <param name="h">像素点Y坐标</param>
        /// <param name="w">像素点X坐标</param>
        /// <param name="EffectBitmap">待设置像素图片</param>
        /// <param name="alpha">颜色深度,取值范围0-1</param>
        private void setPixels(int h, int w,  WriteableBitmap EffectBitmap, double alpha)
        {
            // The row-major index fits both bitmaps because _wbEffect was created with
            // EffectBitmap's width and height.
            int index = h * EffectBitmap.PixelWidth + w;

            int pixels = EffectBitmap.Pixels[index];

            // Each int holds alpha, red, green and blue from the high byte to the low byte;
            // 0x80102030 gives B 0x30, G 0x20 and R 0x10, and is written back as 0xFF102030, which
            // is fully opaque.
            int B = (pixels) & 0xff;    // 取得b，即最后8位
            pixels = pixels >> 8;       // 向右移动8位
            int G = (pixels) & 0xff;    // 取得g，即最后8位
            pixels = pixels >> 8;       // 向右移动8位
            int R = (pixels) & 0xff;    // 取得r，即最后8位
            pixels = pixels >> 8;       // 向右移动8位

            int pxlValue = B |
                         (G << 8) |
                         (R << 16) |
                         (255) << 24;

            _wbEffect.Pixels[index] = pxlValue;
        }
    }

}
