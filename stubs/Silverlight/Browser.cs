// Stand-in for Silverlight's System.Windows.Browser (System.Windows.Browser.dll): the page's window,
// which here shows, through the host, the script it is asked to run and the address it is sent to.
namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        /// <summary>
        /// The page would run the script; a script that throws shows as a script error.
        /// </summary>
        public object Eval(string code)
        {
            Plugin.Show("script error: " + code);
            return null;
        }

        public void Navigate(Uri navigateToUri, string target)
        {
            Plugin.Show("navigate: " + navigateToUri + (string.IsNullOrEmpty(target) ? "" : " in " + target));
        }
    }
}
