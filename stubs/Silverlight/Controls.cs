// Stand-in for Silverlight's System.Windows.Controls (System.Windows.dll, System.Windows.Controls.dll
// and, for Label, System.Windows.Controls.Data.Input.dll): the panels, Image, the buttons and text
// boxes that the XAML names, UserControl, ChildWindow and the file dialogs, whose answer (paths,
// an empty line to cancel) comes from the host.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Browser;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    public class UIElementCollection : List<UIElement>
    {
    }

    public class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();

        public Brush Background { get; set; }
    }

    public class Grid : Panel
    {
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);

        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);

        /// <summary>
        /// The Background over the canvas' size, then each child at its Canvas.Left and Canvas.Top.
        /// </summary>
        internal override void DrawContent(WriteableBitmap target, Matrix transform)
        {
            if (Background != null)
            {
                target.Paint(transform, 0, 0, RenderWidth, RenderHeight, (u, v) => Background.Sample(u / RenderWidth, v / RenderHeight));
            }
            foreach (UIElement child in Children)
            {
                Matrix place = Matrix.Translation(Convert.ToDouble(child.GetValue(LeftProperty)), Convert.ToDouble(child.GetValue(TopProperty)));
                child.Draw(target, place * transform);
            }
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }

        public Stretch Stretch { get; set; } = Stretch.Uniform;

        internal override double RenderWidth => double.IsNaN(Width) && Source is BitmapSource bitmap ? bitmap.PixelWidth : base.RenderWidth;

        internal override double RenderHeight => double.IsNaN(Height) && Source is BitmapSource bitmap ? bitmap.PixelHeight : base.RenderHeight;

        /// <summary>
        /// The Source stretched to the Image's size.
        /// </summary>
        internal override void DrawContent(WriteableBitmap target, Matrix transform)
        {
            if (Source is BitmapSource bitmap)
            {
                // Stretch is ignored here: the source always fills RenderWidth by RenderHeight, as
                // Stretch.Fill would, whereas in Silverlight the default Uniform keeps the aspect
                // ratio.
                double width = RenderWidth, height = RenderHeight;
                target.Paint(transform, 0, 0, width, height, (u, v) => bitmap.Sample(u / width, v / height));
            }
        }
    }

    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        protected virtual void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// A user's click.
        /// </summary>
        internal void PerformClick()
        {
            OnClick();
        }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
        public Uri NavigateUri { get; set; }

        public string TargetName { get; set; }

        /// <summary>
        /// Raises Click, then opens NavigateUri in the TargetName window of the page.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            if (NavigateUri != null)
            {
                HtmlPage.Window.Navigate(NavigateUri, TargetName);
            }
        }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class PasswordBox : Control
    {
        public string Password { get; set; } = "";
    }

    public class Label : ContentControl
    {
    }

    public class ChildWindow : ContentControl
    {
        private bool? _dialogResult;

        public object Title { get; set; }

        public event EventHandler Closed;

        /// <summary>
        /// Setting it closes the window.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                _dialogResult = value;
                if (Plugin.Windows.Remove(this))
                {
                    Closed?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void Show()
        {
            Plugin.Windows.Add(this);
        }
    }

    public class OpenFileDialog
    {
        public string Filter { get; set; }

        public bool Multiselect { get; set; }

        public IEnumerable<FileInfo> Files { get; private set; }

        /// <summary>
        /// This stub never checks how it is called; Silverlight throws a SecurityException when
        /// ShowDialog is not called from a user-initiated handler such as a Click.
        /// </summary>
        public bool? ShowDialog()
        {
            string answer = Plugin.Ask("OpenFileDialog (" + Filter + "): paths separated by ';', an empty line cancels");
            if (string.IsNullOrEmpty(answer))
            {
                return false;
            }
            Files = answer.Split(';').Take(Multiselect ? int.MaxValue : 1).Select(path => new FileInfo(path.Trim())).ToList();
            return true;
        }
    }

    public class SaveFileDialog
    {
        private string _path;

        public string Filter { get; set; }

        public string DefaultExt { get; set; }

        /// <summary>
        /// The user-initiated check that Silverlight makes here is missing, as in OpenFileDialog.
        /// </summary>
        public bool? ShowDialog()
        {
            _path = Plugin.Ask("SaveFileDialog (" + Filter + "): a path, an empty line cancels");
            return !string.IsNullOrEmpty(_path);
        }

        public Stream OpenFile()
        {
            return File.Create(Path.HasExtension(_path) ? _path : _path + "." + DefaultExt);
        }
    }
}
