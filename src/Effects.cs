/*
 * Base for frame transitions: getCurrentBitmap gets the background and the incoming frame, and by
 * default returns the incoming frame unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;

namespace GIFSlideshow
{
    public class Effects
    {
        public virtual WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            return EffectBitmap;
        }
    }
}
