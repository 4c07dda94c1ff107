// Stand-in for WriteableBitmapEx's Flip, which no registry serves for this runtime: Horizontal
// gives a new bitmap with the rows in reverse order, Vertical one with the columns mirrored.
namespace System.Windows.Media.Imaging
{
    public static class WriteableBitmapExtensions
    {
        public enum FlipMode
        {
            Vertical,
            Horizontal
        }

        public static WriteableBitmap Flip(this WriteableBitmap bmp, FlipMode flipMode)
        {
            int width = bmp.PixelWidth, height = bmp.PixelHeight;
            WriteableBitmap result = new WriteableBitmap(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int from = flipMode == FlipMode.Horizontal ? (height - 1 - y) * width + x : y * width + width - 1 - x;
                    result.Pixels[y * width + x] = bmp.Pixels[from];
                }
            }
            return result;
        }
    }
}
