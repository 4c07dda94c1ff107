/*
 * Checks two paths to the host page, seen in Harness.Shown: an exception from a Dispatcher.Run
 * callback, which becomes one script error once the queue runs, and ClickMe, which raises Click
 * and navigates.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Xunit;

namespace GIFSlideshow.Tests
{
    public class BrowserTests
    {
        [Fact]
        public void An_unhandled_error_becomes_one_escaped_script_error_once_the_dispatcher_runs()
        {
            Harness.Start();

            Dispatcher.Run(() => throw new InvalidOperationException("a\\b\"c\r\nd"));

            Assert.Empty(Harness.Shown);
            Deployment.Current.Dispatcher.ProcessQueue();
            string script = Assert.Single(Harness.Shown);
            // The message a\b"c, CR LF, d shows with its backslash doubled, its double quote made
            // single and CR LF made the two characters \n.
            Assert.StartsWith("script error: throw new Error(\"Unhandled Error in Silverlight Application a\\\\b'c\\nd   at ", script);
            Assert.EndsWith("\");", script);
            Assert.DoesNotContain("\n", script);
        }

        [Fact]
        public void ClickMe_clicks_and_follows_the_link()
        {
            Harness.Start();
            MyHyperlinkButton link = new MyHyperlinkButton { NavigateUri = new Uri("http://gallery.example/show"), TargetName = "_blank" };
            int clicks = 0;
            link.Click += (sender, e) => clicks++;

            link.ClickMe();

            Assert.Equal(1, clicks);
            Assert.Equal(new[] { "navigate: http://gallery.example/show in _blank" }, Harness.Shown);
        }
    }
}
