/*
 * Drives MainPage through Harness: Generate with no photos, Save before a sign-in, and the full
 * path from sign-in to a saved GIF, which ImageSharp reads back to check size, frames, looping and
 * colours.
 */
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace GIFSlideshow.Tests
{
    public class MainPageTests
    {
        [Fact]
        public void Generate_without_photos_asks_for_them()
        {
            Harness.Start();

            Harness.Click("btnGenerate");

            Assert.Equal(new[] { "MessageBox: Please add Photo!" }, Harness.Shown);
        }

        [Fact]
        public void Save_before_a_login_opens_Login_which_Cancel_closes()
        {
            Harness.Start();

            Harness.Click("btnSave");

            Assert.Equal("MessageBox: You need login first!", Harness.Shown[0]);
            Assert.IsType<Login>(Harness.Top);
            Harness.Click("CancelButton");
            Assert.IsType<MainPage>(Harness.Top);
        }

        [Fact]
        public void Two_photos_with_Fade_make_a_looping_GIF_that_Save_writes()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string first = Path.Combine(folder, "a.png"), second = Path.Combine(folder, "b.jpg"), saved = Path.Combine(folder, "show");
            // Two plain photos of different sizes and formats: red 200,40,40 as PNG and blue
            // 40,60,220 as lossy JPEG.
            using (Image<Rgba32> photo = new Image<Rgba32>(64, 48, new Rgba32(200, 40, 40)))
            {
                photo.SaveAsPng(first);
            }
            using (Image<Rgba32> photo = new Image<Rgba32>(80, 60, new Rgba32(40, 60, 220)))
            {
                photo.SaveAsJpeg(second);
            }
            Harness.Start();
            // Save needs a sign-in first, as the test above shows.
            Harness.StartSignIn("alice", "secret");
            Harness.Click("btnLogin");
            Harness.LogIn("alice", "secret");

            // The program reads the chosen files from Plugin.ReadLine, which takes this queue; the
            // two paths are joined by a semicolon.
            Harness.Answers.Enqueue(first + ";" + second);
            Harness.Click("btnAddPhoto");
            Harness.Click("btnSelEffect");
            Harness.Click("image6");
            Harness.Click("OKButton");
            Harness.Click("btnGenerate");
            Harness.Answers.Enqueue(saved);
            Harness.Click("btnSave");

            using (Image<Rgba32> gif = Image.Load<Rgba32>(saved + ".gif"))
            {
                // Both photos come out at 400 by 300, with six frames each.
                Assert.Equal((12, 400, 300), (gif.Frames.Count, gif.Width, gif.Height));
                // A GIF repeat count of 0 means the animation loops forever.
                Assert.Equal(0, gif.Metadata.GetGifMetadata().RepeatCount);
                Assert.True(Harness.Distance(Pixel(gif, 0), 0xffc82828) > 100);   // fades in from black
                // The two hex colours are the photos' own; under 8 leaves room for JPEG and GIF
                // palette loss.
                Assert.True(Harness.Distance(Pixel(gif, 5), 0xffc82828) < 8);
                Assert.True(Harness.Distance(Pixel(gif, 6), 0xff283cdc) > 100);   // then from the first photo
                Assert.True(Harness.Distance(Pixel(gif, 11), 0xff283cdc) < 8);
            }
        }

        /// <summary>
        /// Takes the centre pixel of a 400 by 300 frame and packs it as 0xRRGGBB, the layout
        /// Distance reads from its low three bytes.
        /// </summary>
        private static int Pixel(Image<Rgba32> gif, int frame)
        {
            Rgba32 p = gif.Frames[frame][200, 150];
            return p.R << 16 | p.G << 8 | p.B;
        }
    }
}
