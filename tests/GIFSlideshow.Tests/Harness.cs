using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GIFSlideshow;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GIFSlideshow.Tests
{
    /// <summary>
    /// Drives the program as the host does: a started App, what the plug-in shows, the answers that
    /// its dialogs read, clicks and typing in the window on top, and the sign-in stand-in.
    /// </summary>
    internal static class Harness
    {
        internal static readonly List<string> Shown = new List<string>();

        internal static readonly Queue<string> Answers = new Queue<string>();

        internal static App Start()
        {
            Plugin.Show = Shown.Add;
            Plugin.ReadLine = () => Answers.Count > 0 ? Answers.Dequeue() : null;
            Plugin.Windows.Clear();
            Shown.Clear();
            Answers.Clear();
            App app = new App();
            app.OnStartup();
            return app;
        }

        internal static FrameworkElement Top => Plugin.Windows.LastOrDefault() ?? (FrameworkElement)Application.Current.RootVisual;

        internal static T Find<T>(string name) => (T)Top.FindName(name);

        internal static void Click(string name)
        {
            object element = Top.FindName(name);
            if (element is ButtonBase button)
            {
                button.PerformClick();
            }
            else
            {
                ((UIElement)element).OnMouseLeftButtonDown();
            }
        }

        /// <summary>
        /// Starts the sign-in stand-in on a free port and points WebClient at it, as http_proxy does.
        /// </summary>
        internal static void StartSignIn(string userName, string password)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() => LoginService.Serve(listener, userName, password));
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        /// <summary>
        /// Clicks OK in the Login window on top and runs the dispatcher, as the host does, until it closes.
        /// </summary>
        internal static Login LogIn(string userName, string password)
        {
            Login login = (Login)Top;
            Find<TextBox>("txtUser").Text = userName;
            Find<PasswordBox>("txtPass").Password = password;
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Deployment.Current.Dispatcher));
            try
            {
                Click("OKButton");
                for (int i = 0; i < 1000 && Plugin.Windows.Contains(login); i++)
                {
                    Thread.Sleep(10);
                    Deployment.Current.Dispatcher.ProcessQueue();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            return login;
        }

        internal static WriteableBitmap Plain(int width, int height, uint color)
        {
            WriteableBitmap bitmap = new WriteableBitmap(width, height);
            Array.Fill(bitmap.Pixels, unchecked((int)color));
            return bitmap;
        }

        /// <summary>
        /// The largest difference of the red, green and blue channels.
        /// </summary>
        internal static int Distance(int a, uint b)
        {
            return Enumerable.Range(0, 3).Max(i => Math.Abs(((a >> (i * 8)) & 0xff) - (int)((b >> (i * 8)) & 0xff)));
        }
    }
}
