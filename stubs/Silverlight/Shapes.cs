// Stand-in for Silverlight's System.Windows.Shapes (System.Windows.dll): Rectangle, Ellipse and
// Polygon, each filled with its Fill brush stretched over its bounds (a polygon's: its points').
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        internal virtual Point[] Bounds => new[] { new Point(0, 0), new Point(RenderWidth, RenderHeight) };

        internal virtual bool Contains(double x, double y)
        {
            return true;
        }

        internal override void DrawContent(WriteableBitmap target, Matrix transform)
        {
            Point[] bounds = Bounds;
            double width = bounds[1].X - bounds[0].X, height = bounds[1].Y - bounds[0].Y;
            // Stroke and StrokeThickness are never drawn here; Silverlight outlines the shape with
            // them.
            if (Fill != null)
            {
                target.Paint(transform, bounds[0].X, bounds[0].Y, width, height,
                    (u, v) => Contains(u, v) ? Fill.Sample((u - bounds[0].X) / width, (v - bounds[0].Y) / height) : 0);
            }
        }
    }

    public class Rectangle : Shape
    {
    }

    public class Ellipse : Shape
    {
        internal override bool Contains(double x, double y)
        {
            double rx = RenderWidth / 2, ry = RenderHeight / 2;
            return (x - rx) * (x - rx) / (rx * rx) + (y - ry) * (y - ry) / (ry * ry) <= 1;
        }
    }

    public class Polygon : Shape
    {
        public PointCollection Points { get; set; } = new PointCollection();

        internal override Point[] Bounds => Points.Count == 0 ? new Point[2]
            : new[] { new Point(Points.Min(p => p.X), Points.Min(p => p.Y)), new Point(Points.Max(p => p.X), Points.Max(p => p.Y)) };

        /// <summary>
        /// Even-odd rule: inside where a ray to the right crosses the outline an odd number of times.
        /// </summary>
        internal override bool Contains(double x, double y)
        {
            bool inside = false;
            for (int i = 0, j = Points.Count - 1; i < Points.Count; j = i++)
            {
                Point a = Points[i], b = Points[j];
                if ((a.Y > y) != (b.Y > y) && x < a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
