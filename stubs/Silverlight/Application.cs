// Stand-in for Silverlight's Application, Deployment, MessageBox and the event arguments of
// System.Windows (System.Windows.dll). Resources are the application assembly's embedded resources,
// named by their path in the project; messages are shown through the host.
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// "/Assembly;component/path" names a resource of that assembly, any other path one of the
        /// application's; null where there is none.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = uriResource.OriginalString.TrimStart('/');
            Reflection.Assembly assembly = Current.GetType().Assembly;
            int component = path.IndexOf(";component/");
            if (component >= 0)
            {
                string name = path.Substring(0, component);
                assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == name);
                path = path.Substring(component + ";component/".Length);
            }
            Stream stream = assembly.GetManifestResourceStream(path);
            return stream == null ? null : new StreamResourceInfo(stream, null);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            using (Stream stream = GetResourceStream(resourceLocator).Stream)
            {
                Xaml.Load(component, XDocument.Load(stream).Root);
            }
        }

        internal void OnStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised for an exception that a handler or queued work threw; one that no handler marks
        /// handled stops the program, as it stops the plug-in.
        /// </summary>
        internal void OnUnhandledException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, args);
            if (!args.Handled)
            {
                ExceptionDispatchInfo.Capture(exception).Throw();
            }
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public static class MessageBox
    {
        public static void Show(string messageText)
        {
            Plugin.Show("MessageBox: " + messageText);
        }
    }

    /// <summary>
    /// The plug-in's link to the page that hosts it: where it shows text, where dialogs read their
    /// answers, and the child windows that are open, last on top.
    /// </summary>
    internal static class Plugin
    {
        internal static Action<string> Show = Console.WriteLine;

        internal static Func<string> ReadLine = Console.ReadLine;

        internal static readonly Collections.Generic.List<Controls.ChildWindow> Windows = new Collections.Generic.List<Controls.ChildWindow>();

        internal static string Ask(string question)
        {
            Show(question);
            return ReadLine();
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(IO.Stream stream, string contentType)
        {
            Stream = stream;
        }

        public IO.Stream Stream { get; }
    }
}
