// Stand-in for the Silverlight plug-in in its browser page. It creates App, raises Startup and
// prints the window on top (the last open ChildWindow, else the RootVisual). It reads one command
// a line: "click NAME", "type NAME TEXT", "quit". While it waits it raises
// CompositionTarget.Rendering about 60 times a second and runs the dispatcher's queued work; an
// exception from a handler goes to Application.UnhandledException. End of input or quit raises Exit.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

internal static class Program
{
    private static readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

    private static int Main()
    {
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;)
            {
                Lines.Add(line);
            }
            Lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        Plugin.ReadLine = () => Lines.TryTake(out string answer, Timeout.Infinite) ? answer : null;

        Dispatcher dispatcher = Deployment.Current.Dispatcher;
        SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(dispatcher));
        GIFSlideshow.App app = new GIFSlideshow.App();
        Dispatcher.Run(app.OnStartup);

        object shown = null;
        while (true)
        {
            object top = Plugin.Windows.LastOrDefault() ?? (object)app.RootVisual;
            if (top != shown)
            {
                Print(top);
                shown = top;
            }
            if (Lines.TryTake(out string command, 16))
            {
                if (command.Trim() == "quit")
                {
                    break;
                }
                Dispatcher.Run(() => Execute(top as FrameworkElement, command));
                shown = null;
            }
            else if (Lines.IsCompleted)
            {
                break;
            }
            // Rendering is raised once per pass, and a pass that takes a command does not wait the
            // 16 ms, so with commands queued it runs faster than the plug-in's default of 60
            // frames a second.
            Dispatcher.Run(CompositionTarget.OnRendering);
            dispatcher.ProcessQueue();
        }
        Dispatcher.Run(app.OnExit);
        return 0;
    }

    private static void Execute(FrameworkElement window, string command)
    {
        string[] words = command.Trim().Split(' ', 3);
        object element = words.Length > 1 ? window?.FindName(words[1]) : null;
        if (words[0] == "click" && element is ButtonBase button)
        {
            button.PerformClick();
        }
        else if (words[0] == "click" && element is Image image)
        {
            image.OnMouseLeftButtonDown();
        }
        else if (words[0] == "type" && element is TextBox textBox)
        {
            textBox.Text = words.Length > 2 ? words[2] : "";
        }
        else if (words[0] == "type" && element is PasswordBox passwordBox)
        {
            passwordBox.Password = words.Length > 2 ? words[2] : "";
        }
        else
        {
            Console.WriteLine("commands: click NAME, type NAME TEXT, quit (NAME: a button, image or text box below)");
        }
    }

    private static void Print(object window)
    {
        Console.WriteLine("== " + (window is ChildWindow child ? child.Title : window.GetType().Name) + " ==");
        foreach (var named in ((FrameworkElement)window).Names)
        {
            switch (named.Value)
            {
                case ButtonBase button:
                    Console.WriteLine("button " + named.Key + ": " + button.Content);
                    break;
                case TextBox textBox:
                    Console.WriteLine("text box " + named.Key + ": " + textBox.Text);
                    break;
                case PasswordBox passwordBox:
                    Console.WriteLine("password box " + named.Key + ": " + new string('*', passwordBox.Password.Length));
                    break;
                case Image image:
                    BitmapSource bitmap = image.Source as BitmapSource;
                    Console.WriteLine("image " + named.Key + ": " + (bitmap == null ? "empty" : bitmap.PixelWidth + " x " + bitmap.PixelHeight));
                    break;
            }
        }
    }
}
