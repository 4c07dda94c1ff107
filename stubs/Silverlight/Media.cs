// Stand-in for Silverlight's System.Windows.Media (System.Windows.dll): colours, brushes,
// transforms, PlaneProjection, PointCollection and CompositionTarget. A transform's Value is its
// affine matrix; a PlaneProjection, drawn without perspective, flattens the element about its
// middle by the cosine of its angles. Brushes give premultiplied ARGB pixels.
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    /// <summary>
    /// Only Black and Red exist here; Silverlight's Colors has many more named colours.
    /// </summary>
    public static class Colors
    {
        public static Color Black => Color.FromArgb(255, 0, 0, 0);

        public static Color Red => Color.FromArgb(255, 255, 0, 0);
    }

    public abstract class Brush : DependencyObject
    {
        /// <summary>
        /// The premultiplied ARGB pixel at (x, y), each from 0 to 1 across the painted area.
        /// </summary>
        internal abstract int Sample(double x, double y);
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        internal override int Sample(double x, double y)
        {
            Color c = Color;
            return c.A << 24 | c.R * c.A / 255 << 16 | c.G * c.A / 255 << 8 | c.B * c.A / 255;
        }
    }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }

        internal override int Sample(double x, double y)
        {
            return ImageSource is BitmapSource bitmap ? bitmap.Sample(x, y) : 0;
        }
    }

    public abstract class ImageSource : DependencyObject
    {
    }

    public enum Stretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill
    }

    /// <summary>
    /// An affine map: x' = x M11 + y M21 + OffsetX, y' = x M12 + y M22 + OffsetY.
    /// </summary>
    internal struct Matrix
    {
        public double M11, M12, M21, M22, OffsetX, OffsetY;

        public Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            M11 = m11;
            M12 = m12;
            M21 = m21;
            M22 = m22;
            OffsetX = offsetX;
            OffsetY = offsetY;
        }

        public static Matrix Identity => new Matrix(1, 0, 0, 1, 0, 0);

        public static Matrix Translation(double x, double y)
        {
            return new Matrix(1, 0, 0, 1, x, y);
        }

        /// <summary>
        /// m about the point (centerX, centerY).
        /// </summary>
        public static Matrix About(Matrix m, double centerX, double centerY)
        {
            return Translation(-centerX, -centerY) * m * Translation(centerX, centerY);
        }

        /// <summary>
        /// a, then b.
        /// </summary>
        public static Matrix operator *(Matrix a, Matrix b)
        {
            return new Matrix(a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
                a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
                a.OffsetX * b.M11 + a.OffsetY * b.M21 + b.OffsetX, a.OffsetX * b.M12 + a.OffsetY * b.M22 + b.OffsetY);
        }
    }

    public abstract class Transform : DependencyObject
    {
        internal abstract Matrix Value { get; }
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }

        public double Y { get; set; }

        internal override Matrix Value => Matrix.Translation(X, Y);
    }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;

        public double ScaleY { get; set; } = 1;

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        internal override Matrix Value => Matrix.About(new Matrix(ScaleX, 0, 0, ScaleY, 0, 0), CenterX, CenterY);
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        internal override Matrix Value
        {
            get
            {
                double radians = Angle * Math.PI / 180;
                return Matrix.About(new Matrix(Math.Cos(radians), Math.Sin(radians), -Math.Sin(radians), Math.Cos(radians), 0, 0), CenterX, CenterY);
            }
        }
    }

    /// <summary>
    /// Silverlight's SkewTransform also has AngleX; this stub skews along y only.
    /// </summary>
    public class SkewTransform : Transform
    {
        public double AngleY { get; set; }

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        internal override Matrix Value => Matrix.About(new Matrix(1, Math.Tan(AngleY * Math.PI / 180), 0, 1, 0, 0), CenterX, CenterY);
    }

    public class TransformCollection : List<Transform>
    {
    }

    public class TransformGroup : Transform
    {
        public TransformCollection Children { get; } = new TransformCollection();

        internal override Matrix Value
        {
            get
            {
                Matrix value = Matrix.Identity;
                foreach (Transform child in Children)
                {
                    value = value * child.Value;
                }
                return value;
            }
        }
    }

    public abstract class Projection : DependencyObject
    {
        internal abstract Matrix GetMatrix(double width, double height);
    }

    public class PlaneProjection : Projection
    {
        public double RotationX { get; set; }

        public double RotationY { get; set; }

        public double CenterOfRotationX { get; set; } = 0.5;

        public double CenterOfRotationY { get; set; } = 0.5;

        /// <summary>
        /// CenterOfRotationX and CenterOfRotationY are ignored and the flattening is always about
        /// the middle, while Silverlight rotates about those relative points.
        /// </summary>
        internal override Matrix GetMatrix(double width, double height)
        {
            Matrix flatten = new Matrix(Math.Cos(RotationY * Math.PI / 180), 0, 0, Math.Cos(RotationX * Math.PI / 180), 0, 0);
            return Matrix.About(flatten, width / 2, height / 2);
        }
    }

    public class PointCollection : List<Point>
    {
    }

    public static class CompositionTarget
    {
        public static event EventHandler Rendering;

        /// <summary>
        /// Rendering fires only when this is called; Silverlight raises it once per frame on its
        /// own.
        /// </summary>
        internal static void OnRendering()
        {
            Rendering?.Invoke(null, EventArgs.Empty);
        }
    }
}
