/*
 * Builds each transition frame by sliding two half-pictures in from opposite sides over a copy of
 * the background. On the first call, getCurrentBitmap fixes the band height and the step sizes
 * from the target picture. Every call then runs getCurrentEffect, which draws the background into
 * a fresh bitmap, builds the two half-pictures once through getLeftRightBitmap and
 * getCurrentPixels, and renders them shifted by the current offset. The left picture holds the
 * odd-numbered bands of eight and the right picture the even-numbered ones, so each fills the
 * other's gaps when the offset reaches zero.
 */
namespace GIFSlideshow
{
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    ///  图像百叶窗特效
    /// 原理：将目标图片按高度分为8条，奇数条组成左图，偶数条组成右图，左右两图分别从两侧逐帧平移进入。
    /// </summary>
    public class ShutterTransition : Effects
    {
        private Image imageBg;                                  // 底图
        
        private WriteableBitmap _wbEffect;                          // 动画图片,
        private double offsetY;                                     // 高度偏移

        private WriteableBitmap _wbLeftBitmap;                        // 左侧图像像素
        private WriteableBitmap _wbRightBitmap;                       // 右侧图像像素
        private Image imageLeft;                    // 临时左栏图像
        private Image imageRight;                   // 临时右栏图像
        private TranslateTransform translateLeft = new TranslateTransform();     // 左偏移
        private TranslateTransform translateRight = new TranslateTransform();    // 右偏移
        private double _dMovePosX;                                         // 每帧水平偏移尺寸
        private double _dCurPos;                                    // 当前偏移量
        
        /// <summary>
        /// 获取当前帧的位图信息
        /// </summary>
        /// <param name="bgBitmap">底图</param>
        /// <param name="EffectBitmap">特效图片</param>
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            if (imageBg == null)                // 底图
            {
                imageBg = new Image();
                imageBg.Source = bgBitmap;
                // Sizing the Image to the target with Stretch.Fill scales a background of any size
                // to cover the whole frame.
                imageBg.Width = EffectBitmap.PixelWidth;
                imageBg.Height = EffectBitmap.PixelHeight;
                imageBg.Stretch = System.Windows.Media.Stretch.Fill;

                // For a 480x400 target, bands are 50 rows high, each call moves the halves 100
                // pixels, and the offset starts at 600.
                offsetY = ((double)EffectBitmap.PixelHeight) / 8;        // 高度偏移
                _dMovePosX = ((double)EffectBitmap.PixelWidth) / 4.8;      // 每帧水平偏移尺寸
                // Six steps of _dMovePosX bring the offset to zero, so the sixth call shows the
                // full target; at the first call's offset of 500, both halves lie entirely outside
                // a 480-pixel frame. Nothing stops the count, so later calls move the halves past
                // each other.
                _dCurPos = _dMovePosX * 6;                               // 当前偏移量
            }

            getCurrentEffect(EffectBitmap);
            return _wbEffect;
        }

        /// <summary>
        /// 获取动画特效
        /// </summary>
        private void getCurrentEffect(WriteableBitmap EffectBitmap)
        {
            // A fresh bitmap per call means each frame starts from the plain background, and each
            // returned bitmap is independent of the next.
            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
            _wbEffect.Render(imageBg, null);
            _wbEffect.Invalidate();

            // 左右平面合成
            if (_wbLeftBitmap == null || _wbRightBitmap == null)
            {
                getLeftRightBitmap(EffectBitmap);
            }

            // 左面
            if (imageLeft == null)
            {
                imageLeft = new Image();
                imageLeft.Source = _wbLeftBitmap;
            }

            // 右面
            if (imageRight == null)
            {
                imageRight = new Image();
                imageRight.Source = _wbRightBitmap;
            }
                
            _dCurPos = _dCurPos - _dMovePosX;
            // The left half is shifted left by the offset and the right half right by it, so both
            // close in on their true position as the offset shrinks.
            translateLeft.X = -_dCurPos;
            translateLeft.Y = 0;
            _wbEffect.Render(imageLeft, translateLeft);
            _wbEffect.Invalidate();

            translateRight.X = _dCurPos;
            translateRight.Y = 0;
            _wbEffect.Render(imageRight, translateRight);
            _wbEffect.Invalidate();
        }

        /// <summary>
        /// 合成左右图片
        /// </summary>
        private void getLeftRightBitmap(WriteableBitmap EffectBitmap)
        {
            _wbLeftBitmap = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
            TranslateTransform translate = new TranslateTransform();
            translate.X = 0;
            for (int i = 0; i < 4; i++)
            {
                translate.Y = (i * 2 + 1) * offsetY;
                Image imageTmp = new Image();
                // Each strip is offsetY + 3 rows tall and starts 3 rows above its band, so
                // neighbouring strips overlap and rounding of fractional band heights leaves no
                // gap; for 400 rows the left strips start at rows 47, 147, 247 and 347.
                imageTmp.Source = getCurrentPixels(EffectBitmap, (int)((i * 2 + 1) * offsetY) - 3);
                _wbLeftBitmap.Render(imageTmp, translate);
                _wbLeftBitmap.Invalidate();
            }

            _wbRightBitmap = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
            for (int i = 0; i < 4; i++)
            {
                translate.Y = i * 2 * offsetY;
                Image imageTmp = new Image();
                int iPosY = (int)(i * 2 * offsetY) - 3;
                // The first even band begins at row 0, where moving up 3 rows would give a
                // negative start, so it is held at 0.
                if (iPosY < 0)
                {
                    iPosY = 0;
                }
                imageTmp.Source = getCurrentPixels(EffectBitmap, iPosY);
                _wbRightBitmap.Render(imageTmp, translate);
                _wbRightBitmap.Invalidate();
            }
        }

        /// <summary>
        /// 截取当前像素点
        /// </summary>
        /// <param name="iPosY">Y坐标</param>
        /// <param name="EffectBitmap">像素点图片</param>
        private WriteableBitmap getCurrentPixels(WriteableBitmap EffectBitmap, int iPosY)
        {
            WriteableBitmap EffectBitmapTemp = new WriteableBitmap(EffectBitmap.PixelWidth, (int)offsetY + 3);
            // The copy stops at the picture's last row, so the bottom strip can be shorter than
            // the temporary bitmap.
            int Y = iPosY + (int)offsetY + 3;
            if (Y > EffectBitmap.PixelHeight)
            {
                Y = EffectBitmap.PixelHeight;
            }

            for (int h = iPosY; h < Y; h++)
            {
                for (int w = 0; w < EffectBitmap.PixelWidth; w++)
                {
                    int index = h * EffectBitmap.PixelWidth + w;

                    // Source row iPosY maps to row 0 of the temporary bitmap, with the same width
                    // on both sides.
                    int index2 = (h - iPosY) * EffectBitmap.PixelWidth + w;
                    int pixels = EffectBitmap.Pixels[index];

                    // The colour bytes are kept and alpha is forced to 255, so the strips fully
                    // cover the background where they are drawn.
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

                    EffectBitmapTemp.Pixels[index2] = pxlValue;
                }
            }

            EffectBitmapTemp.Invalidate();
            return EffectBitmapTemp;
        }

    }
}
