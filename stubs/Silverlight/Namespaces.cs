// Stand-ins that let the program's using lines compile: one Silverlight type from each namespace
// that the files name but use nothing from.
namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
    }
}

namespace System.Windows.Media.Effects
{
    public class BlurEffect
    {
    }
}

namespace System.Windows.Graphics
{
    public class GraphicsDeviceManager
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Popup
    {
    }
}
