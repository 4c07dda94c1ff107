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
        private int _iOffset = 4;                                   // 初始间隔
        private double iCenterX;                                    // 中心X坐标
        private double iCenterY;                                    // 中心Y坐标
        private double iWidthOffset;                                // X偏移
        private double iHeightOffset;                               // Y偏移
        private double _iCurrentHeightOffset;                       // 当前Y偏移
        private double _iCurrentWidthOffset;                        // 当前X偏移

        /// <summary>
        /// 获取当前帧的位图信息
        /// </summary>
        /// <param name="bgBitmap">底图</param>
        /// <param name="EffectBitmap">特效图片</param>
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            if (_wbEffect == null)
            {
                _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

                imagebg = new Image();
                imagebg.Source = bgBitmap;
                _wbEffect.Render(imagebg, null);
                _wbEffect.Invalidate();

                iWidthOffset = ((double)EffectBitmap.PixelWidth) / 2 / 5;            // X偏移
                iHeightOffset = ((double)EffectBitmap.PixelHeight) / 2 / 5;          // Y偏移
                iCenterX = ((double)EffectBitmap.PixelWidth) / 2;                           // 中心X坐标
                iCenterY = ((double)EffectBitmap.PixelHeight) / 2;                          // Y坐标
            }

            if (_iOffset > 0)
            {
                // 动画特效
                getCurrentEffect(EffectBitmap);
            }
            else
            {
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
            _iCurrentHeightOffset = iHeightOffset * _iOffset;
            _iCurrentWidthOffset = iWidthOffset * _iOffset;
            for (int iPosY = (int)_iCurrentHeightOffset; iPosY < (EffectBitmap.PixelHeight - (int)_iCurrentHeightOffset); iPosY++)
            {
                for (int iPosX = (int)_iCurrentWidthOffset; iPosX < (EffectBitmap.PixelWidth - (int)_iCurrentWidthOffset); iPosX++)
                {
                    int X_Offset = Math.Abs((int)iCenterX - iPosX);
                    double XX = Math.Pow(X_Offset, 2);

                    int Y_Offset = Math.Abs((int)iCenterY - iPosY);
                    double YY = Math.Pow(Y_Offset, 2);

                    double R = XX + YY;
                    double iR = Math.Sqrt(R);

                    int iMaskValue = (int)iHeightOffset * (5 - _iOffset);
                    if (!(iR > iMaskValue))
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
            int index = h * (int)EffectBitmap.PixelWidth + w;

            int pixels = EffectBitmap.Pixels[index];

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
