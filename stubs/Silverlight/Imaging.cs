// Stand-in for Silverlight's System.Windows.Media.Imaging (System.Windows.dll): BitmapImage, which
// decodes JPEG and PNG with ImageSharp, and WriteableBitmap, whose Pixels are premultiplied ARGB
// and whose Render composites an element tree over them (source-over, nearest-pixel sampling).
using System.IO;
using System.Windows.Media;
using SixLabors.ImageSharp.PixelFormats;

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        internal int[] _pixels = new int[0];

        public int PixelWidth { get; internal set; }

        public int PixelHeight { get; internal set; }

        /// <summary>
        /// The pixel at (x, y), each from 0 to 1 across the picture.
        /// </summary>
        internal int Sample(double x, double y)
        {
            int column = Math.Min(PixelWidth - 1, Math.Max(0, (int)(x * PixelWidth)));
            int row = Math.Min(PixelHeight - 1, Math.Max(0, (int)(y * PixelHeight)));
            return PixelWidth == 0 || PixelHeight == 0 ? 0 : _pixels[row * PixelWidth + column];
        }
    }

    public class BitmapImage : BitmapSource
    {
        public void SetSource(Stream streamSource)
        {
            // ImageSharp decodes every format it knows, so files such as GIF or BMP load here too;
            // Silverlight's BitmapImage accepts only JPEG and PNG.
            using (SixLabors.ImageSharp.Image<Bgra32> image = SixLabors.ImageSharp.Image.Load<Bgra32>(streamSource))
            {
                Bgra32[] data = new Bgra32[image.Width * image.Height];
                image.CopyPixelDataTo(data);
                _pixels = new int[data.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    Bgra32 p = data[i];
                    _pixels[i] = p.A << 24 | p.R * p.A / 255 << 16 | p.G * p.A / 255 << 8 | p.B * p.A / 255;
                }
                PixelWidth = image.Width;
                PixelHeight = image.Height;
            }
        }
    }

    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            _pixels = new int[pixelWidth * pixelHeight];
        }

        public WriteableBitmap(BitmapSource source)
        {
            PixelWidth = source.PixelWidth;
            PixelHeight = source.PixelHeight;
            _pixels = (int[])source._pixels.Clone();
        }

        public int[] Pixels => _pixels;

        /// <summary>
        /// Empty in this stub, because Render writes to Pixels at once; in Silverlight, what Render
        /// draws reaches the bitmap only once Invalidate is called.
        /// </summary>
        public void Invalidate()
        {
        }

        /// <summary>
        /// Draws element and its children with the element's own RenderTransform, then transform.
        /// </summary>
        public void Render(UIElement element, Transform transform)
        {
            element.Draw(this, transform == null ? Matrix.Identity : transform.Value);
        }

        /// <summary>
        /// Paints the area (x0, y0, width, height) of an element's own space, mapped by transform,
        /// with the colour that color gives at each point of it.
        /// </summary>
        internal void Paint(Matrix transform, double x0, double y0, double width, double height, Func<double, double, int> color)
        {
            Matrix m = transform;
            double det = m.M11 * m.M22 - m.M12 * m.M21;
            if (Math.Abs(det) < 1e-9 || !(width > 0) || !(height > 0))     // edge-on: nothing shows
            {
                return;
            }
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (Point corner in new[] { new Point(x0, y0), new Point(x0 + width, y0), new Point(x0, y0 + height), new Point(x0 + width, y0 + height) })
            {
                double x = corner.X * m.M11 + corner.Y * m.M21 + m.OffsetX;
                double y = corner.X * m.M12 + corner.Y * m.M22 + m.OffsetY;
                minX = Math.Min(minX, x);
                maxX = Math.Max(maxX, x);
                minY = Math.Min(minY, y);
                maxY = Math.Max(maxY, y);
            }
            int left = (int)Math.Max(0, Math.Floor(minX)), right = (int)Math.Min(PixelWidth, Math.Ceiling(maxX));
            int top = (int)Math.Max(0, Math.Floor(minY)), bottom = (int)Math.Min(PixelHeight, Math.Ceiling(maxY));
            for (int row = top; row < bottom; row++)
            {
                for (int column = left; column < right; column++)
                {
                    double dx = column + 0.5 - m.OffsetX, dy = row + 0.5 - m.OffsetY;
                    double u = (dx * m.M22 - dy * m.M21) / det;
                    double v = (dy * m.M11 - dx * m.M12) / det;
                    if (u < x0 || v < y0 || u >= x0 + width || v >= y0 + height)
                    {
                        continue;
                    }
                    Blend(row * PixelWidth + column, color(u, v));
                }
            }
        }

        private void Blend(int index, int source)
        {
            int alpha = (source >> 24) & 0xff;
            if (alpha == 255)
            {
                _pixels[index] = source;
            }
            else if (alpha > 0)
            {
                int target = _pixels[index], result = 0;
                for (int shift = 0; shift < 32; shift += 8)
                {
                    int channel = ((source >> shift) & 0xff) + ((target >> shift) & 0xff) * (255 - alpha) / 255;
                    result |= channel << shift;
                }
                _pixels[index] = result;
            }
        }
    }
}
