/*
 * The constructor wires the startup, exit and unhandled-exception handlers. Startup sets the
 * thread's UI culture from the current culture's language and then shows MainPage. When no
 * debugger is attached, unhandled errors are turned into a browser script error.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;


namespace GIFSlideshow
{
    public partial class App : Application
    {
        public string _AppMessageContent { get; set; }
        /// <summary>
        /// Created when the App is constructed, before Startup picks the UI culture.
        /// </summary>
        public GIFSlideshow.Resources.Strings strbinding = new Resources.Strings();
        public App()
        {
            
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            System.Globalization.CultureInfo applicationCulture;

            // Lower-casing lets "de-AT" and "de-at" compare alike. Only the first two letters
            // choose the language, so "de-at" becomes "de-de".
            string strCulture = System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToLower();

            // An empty name, as with the invariant culture, skips the whole block and leaves the
            // UI culture unchanged.
            if (strCulture.Length > 0)
            {
                if (strCulture.Substring(0, 2) == "de")
                {
                    applicationCulture = new System.Globalization.CultureInfo("de-de");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else if (strCulture.Substring(0, 2) == "fr")
                {
                    applicationCulture = new System.Globalization.CultureInfo("fr-fr");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else if (strCulture.Substring(0, 2) == "es")
                {
                    applicationCulture = new System.Globalization.CultureInfo("es-es");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else if (strCulture.Substring(0, 2) == "pt")
                {
                    applicationCulture = new System.Globalization.CultureInfo("pt-pt");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else if (strCulture.Substring(0, 2) == "tr")
                {
                    applicationCulture = new System.Globalization.CultureInfo("tr-tr");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else if (strCulture.Substring(0, 2) == "hu")
                {
                    applicationCulture = new System.Globalization.CultureInfo("hu-hu");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else if (strCulture.Substring(0, 2) == "ru")
                {
                    applicationCulture = new System.Globalization.CultureInfo("ru-ru");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else if (strCulture == "zh-cn")
                {
                    applicationCulture = new System.Globalization.CultureInfo("zh-cn");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else if (strCulture == "zh-tw" || strCulture == "zh-hk")
                {
                    applicationCulture = new System.Globalization.CultureInfo("zh-tw");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
                else
                {
                    applicationCulture = new System.Globalization.CultureInfo("en-us");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = applicationCulture;
                }
            } 
            // MainPage is built only after the UI culture is set, so any resources it reads while
            // it is being constructed resolve in the chosen language.
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                e.Handled = true;
                // The report is queued on the dispatcher instead of run inline, so it happens
                // after the current handler returns.
                Deployment.Current.Dispatcher.BeginInvoke(delegate {
                    ReportErrorToDOM(e);
                }
                );
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // Any failure while reporting is swallowed, so the report itself cannot raise another
            // unhandled exception.
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Makes the text fit inside a double-quoted script string. Backslashes are doubled
                // first, because doing it after the newline step would turn each inserted \n into
                // \\n. Double quotes become single quotes, and every CR LF, lone CR or lone LF
                // becomes the two characters \n.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\r", @"\n").Replace("\n", @"\n");
                // Eval runs a script that throws, so the browser reports it as a script error
                // carrying the prefixed message.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
