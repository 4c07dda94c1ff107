// Stand-in for Silverlight's element base types in System.Windows and System.Windows.Input
// (System.Windows.dll): dependency properties, UIElement and FrameworkElement with the layout
// values that the XAML sets, and the routed and mouse event types. UIElement.Draw is the part of
// WriteableBitmap.Render that places an element: its RenderTransform, then its Projection.
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows
{
    public class DependencyProperty
    {
        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        internal object DefaultValue { get; }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty dp, object value)
        {
            _values[dp] = value;
        }

        public object GetValue(DependencyProperty dp)
        {
            return _values.TryGetValue(dp, out object value) ? value : dp.DefaultValue;
        }
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        public Transform RenderTransform { get; set; }

        public Projection Projection { get; set; }

        public bool IsHitTestVisible { get; set; } = true;

        public event MouseButtonEventHandler MouseLeftButtonDown;

        internal void OnMouseLeftButtonDown()
        {
            MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());
        }

        internal virtual double RenderWidth => 0;

        internal virtual double RenderHeight => 0;

        /// <summary>
        /// Draws the element into target; outer maps the element's place into the bitmap.
        /// </summary>
        internal void Draw(WriteableBitmap target, Matrix outer)
        {
            Matrix local = RenderTransform == null ? Matrix.Identity : RenderTransform.Value;
            if (Projection != null)
            {
                local = local * Projection.GetMatrix(RenderWidth, RenderHeight);
            }
            DrawContent(target, local * outer);
        }

        /// <summary>
        /// Elements without pixels of their own draw nothing.
        /// </summary>
        internal virtual void DrawContent(WriteableBitmap target, Matrix transform)
        {
        }
    }

    public class FrameworkElement : UIElement
    {
        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public Thickness Margin { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// The x:Name elements of the XAML that built this element, in document order.
        /// </summary>
        internal Dictionary<string, object> Names { get; set; } = new Dictionary<string, object>();

        public object FindName(string name)
        {
            return Names.TryGetValue(name, out object element) ? element : null;
        }

        internal override double RenderWidth => double.IsNaN(Width) ? 0 : Width;

        internal override double RenderHeight => double.IsNaN(Height) ? 0 : Height;
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
