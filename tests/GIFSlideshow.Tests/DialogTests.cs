using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Xunit;

namespace GIFSlideshow.Tests
{
    public class DialogTests
    {
        [Fact]
        public void SelectEffect_click_selects_the_thumbnails_effect_and_moves_the_frame()
        {
            Harness.Start();
            Harness.Click("btnSelEffect");
            SelectEffect select = Assert.IsType<SelectEffect>(Harness.Top);

            // Thumbnails are named from 1 and indexed from 0, so image5 gives index 4, which the
            // test expects to be Circle.
            Harness.Click("image5");

            Assert.Equal(("Circle", 4), (select.getCurrentEffect(), select.getCurrentEffectIndex()));
            Assert.Equal(Harness.Find<Image>("image5").Margin, Harness.Find<Rectangle>("rectangle1").Margin);
            // Down moves the index from 4 to 19, a step of 15, and the frame follows to image20's
            // margin.
            select.SetMargin("Down");
            Assert.Equal(19, select.getCurrentEffectIndex());
            Assert.Equal(Harness.Find<Image>("image20").Margin, Harness.Find<Rectangle>("rectangle1").Margin);
        }

        [Fact]
        public void SelectEffect_steps_the_thumbnails_every_ten_frames()
        {
            Harness.Start();
            new SelectEffect().Show();
            Image image = Harness.Find<Image>("image1");

            CompositionTarget.OnRendering();
            ImageSource first = image.Source;
            // The first frame sets the thumbnails; nine more keep the same source and the tenth
            // replaces it.
            for (int i = 0; i < 9; i++)
            {
                CompositionTarget.OnRendering();
            }
            Assert.Same(first, image.Source);
            CompositionTarget.OnRendering();

            Assert.NotNull(first);
            Assert.NotSame(first, image.Source);

            // Once closed, the window no longer steps its thumbnails.
            ImageSource last = image.Source;
            Harness.Click("OKButton");
            for (int i = 0; i < 10; i++)
            {
                CompositionTarget.OnRendering();
            }
            Assert.Same(last, image.Source);
        }

        [Fact]
        public void Login_with_an_empty_field_says_which_and_asks_no_one()
        {
            Harness.Start();
            // The probe stands in as the web proxy, so any sign-in request from the dialog would
            // show as a pending connection on it.
            using (SignInProbe probe = new SignInProbe())
            {
                Harness.Click("btnLogin");
                Harness.Click("OKButton");
                // The first OK, with both fields empty, reports the user name; with only the
                // password empty, the second OK reports that.
                Harness.Find<TextBox>("txtUser").Text = "alice";
                Harness.Click("OKButton");
                // Gives any request the program might start time to reach the probe before Asked
                // is read.
                System.Threading.Thread.Sleep(200);

                Assert.Equal(new[] { "MessageBox: Username must not empty！", "MessageBox: Password must not empty！" }, Harness.Shown);
                Assert.False(probe.Asked);
            }
        }

        [Fact]
        public void Login_with_the_right_pair_succeeds_and_stores_it()
        {
            Harness.Start();
            Harness.StartSignIn("alice", "s3cret;1");
            Harness.Click("btnLogin");

            Login login = Harness.LogIn("alice", "s3cret;1");

            Assert.True(login.DialogResult);
            Assert.False(login._bIsNeedResetLogin);
            Assert.Equal("Login Success", ((App)Application.Current)._AppMessageContent);
            Assert.Equal(new[] { "MessageBox: Login Success" }, Harness.Shown);
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamReader reader = new StreamReader(store.OpenFile("Data.txt", FileMode.Open)))
            {
                // The stored line is the user name and password between fixed labels, each ending
                // in a semicolon; the password's own semicolon is written as is.
                Assert.Equal("UserName:alice;Password:s3cret;1;", reader.ReadLine());
            }
        }

        [Fact]
        public void Login_with_a_wrong_pair_fails()
        {
            Harness.Start();
            Harness.StartSignIn("alice", "secret");
            Harness.Click("btnLogin");

            Login login = Harness.LogIn("alice", "guess");

            Assert.False(login.DialogResult);
            Assert.True(login._bIsNeedResetLogin);
            Assert.Equal(new[] { "MessageBox: login Fail" }, Harness.Shown);
        }

        /// <summary>
        /// A proxy that notes whether anything connected to it.
        /// </summary>
        private sealed class SignInProbe : System.IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free loopback port, read back from LocalEndpoint.
            /// </summary>
            private readonly System.Net.Sockets.TcpListener _listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);

            public SignInProbe()
            {
                _listener.Start();
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port);
            }

            /// <summary>
            /// Pending stays true while a connection waits unaccepted, and the probe never accepts
            /// one.
            /// </summary>
            public bool Asked => _listener.Pending();

            public void Dispose() => _listener.Stop();
        }
    }
}
