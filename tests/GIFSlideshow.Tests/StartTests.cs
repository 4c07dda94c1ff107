/*
 * Starts the app under several thread cultures and checks which UI culture it settles on, that
 * MainPage becomes the root visual and that its five buttons carry English captions.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Xunit;

namespace GIFSlideshow.Tests
{
    public class StartTests
    {
        [Theory]
        [InlineData("de-AT", "de-DE")]
        [InlineData("zh-HK", "zh-TW")]
        [InlineData("hu-HU", "hu-HU")]
        [InlineData("it-IT", "en-US")]
        [InlineData("", "ja-JP")]
        public void Startup_picks_the_UI_culture_and_shows_MainPage(string culture, string uiCulture)
        {
            // Both cultures are saved here and restored in finally, because the thread is shared
            // with other tests.
            CultureInfo current = Thread.CurrentThread.CurrentCulture, currentUI = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                // UI culture starts as ja-JP, so the empty-culture case shows that it is left as
                // it was.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");

                App app = Harness.Start();

                Assert.Equal(uiCulture, Thread.CurrentThread.CurrentUICulture.Name);
                MainPage page = Assert.IsType<MainPage>(app.RootVisual);
                Assert.Equal(new[] { "Add Photo", "Select Effect", "Generate", "Save", "Login" },
                    new[] { "btnAddPhoto", "btnSelEffect", "btnGenerate", "btnSave", "btnLogin" }.Select(name => ((Button)page.FindName(name)).Content));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = current;
                Thread.CurrentThread.CurrentUICulture = currentUI;
            }
        }
    }
}
