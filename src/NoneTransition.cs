/*
 * Hands the target frame back unchanged, so the picture switches at once; the background bitmap is
 * ignored and no state is kept between calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace GIFSlideshow
{
    /// <summary>
    ///  图像变化无效果
    /// </summary>
    public class NoneTransition: Effects
    {
        /// <summary>
        /// 获取当前帧的位图信息
        /// </summary>
        /// <param name="bgBitmap">底图</param>
        /// <param name="EffectBitmap">特效图片</param>
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            return EffectBitmap;
        }
    }

}
