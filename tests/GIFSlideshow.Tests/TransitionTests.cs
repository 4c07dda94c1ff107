/*
 * Checks the slideshow transitions by calling an effect six times with the same old and new
 * picture and reading the pixels of each returned frame. A reflection-driven theory holds every
 * Effects subclass to steady progress from old to new. Single facts pin down particular
 * transitions, the SampleEffect queue and loading a packaged thumbnail.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using gifenc;
using Xunit;

namespace GIFSlideshow.Tests
{
    public class TransitionTests
    {
        /// <summary>
        /// Opaque ARGB colours, cast with unchecked when written into the signed Pixels array and
        /// compared as uint.
        /// </summary>
        private const uint Red = 0xffc02020, Blue = 0xff2040e0, Green = 0xff20c040, Yellow = 0xffe0e020;

        /// <summary>
        /// Each name is later resolved in the GIFSlideshow namespace and built with its
        /// parameterless constructor.
        /// </summary>
        public static TheoryData<string> Names => new TheoryData<string>(typeof(Effects).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(Effects))).Select(t => t.Name));

        private static WriteableBitmap[] Frames(Effects effect, WriteableBitmap from, WriteableBitmap to)
        {
            // The same effect instance gets the same pair six times, so it must keep its own step
            // between calls.
            return Enumerable.Range(0, 6).Select(i => new WriteableBitmap(effect.getCurrentBitmap(from, to))).ToArray();
        }

        /// <summary>
        /// Row-major: (1,1) in a 4-wide bitmap is Pixels[5].
        /// </summary>
        private static int Pixel(WriteableBitmap bitmap, int x, int y) => bitmap.Pixels[y * bitmap.PixelWidth + x];

        [Theory]
        [MemberData(nameof(Names))]
        public void Each_transition_moves_from_the_old_picture_to_the_new_one(string name)
        {
            Effects effect = (Effects)Activator.CreateInstance(typeof(Effects).Assembly.GetType("GIFSlideshow." + name));
            WriteableBitmap[] frames = Frames(effect, Harness.Plain(120, 90, Red), Harness.Plain(120, 90, Blue));

            // Pixels nearer the new colour than the old one, frame by frame.
            int[] newer = frames.Select(f => f.Pixels.Count(p => Harness.Distance(p, Blue) < Harness.Distance(p, Red))).ToArray();
            // The count may never fall from one frame to the next; the message lists the counts.
            Assert.True(newer.Zip(newer.Skip(1), (a, b) => a <= b).All(up => up), name + ": " + string.Join(", ", newer));
            // NoneTransition is excused from showing red in its first frame.
            Assert.True(name == "NoneTransition" || frames[0].Pixels.Any(p => Harness.Distance(p, Red) < 40), name + " starts from the old picture");
            // (60,45) is the centre of the 120 by 90 picture.
            Assert.True(Harness.Distance(Pixel(frames[5], 60, 45), Blue) < 8, name + " ends on the new picture");
        }

        [Fact]
        public void Fade_blends_the_two_pictures_in_sixths()
        {
            WriteableBitmap[] frames = Frames(new FadeTransition(), Harness.Plain(4, 4, 0xff0000c0), Harness.Plain(4, 4, 0xff000060));

            // The lowest byte is blue, going from 0xc0 to 0x60 in steps of 0x10, so frame one
            // already shows a sixth of the change and frame six equals the new picture.
            Assert.Equal(new[] { 0xb0, 0xa0, 0x90, 0x80, 0x70, 0x60 }, frames.Select(f => Pixel(f, 1, 1) & 0xff));

            // A smaller old picture is stretched over the new one's size.
            frames = Frames(new FadeTransition(), Harness.Plain(2, 2, 0xff0000c0), Harness.Plain(4, 4, 0xff000060));
            // (3,3) lies outside the 2 by 2 old picture, so it only matches if the old picture was
            // scaled up.
            Assert.Equal(new[] { 0xb0, 0xa0, 0x90, 0x80, 0x70, 0x60 }, frames.Select(f => Pixel(f, 3, 3) & 0xff));
        }

        [Fact]
        public void Merger_lays_its_six_pieces_in_its_order()
        {
            WriteableBitmap[] frames = Frames(new MergerTransition(), Harness.Plain(90, 60, Red), Harness.Plain(90, 60, Blue));

            // Pieces 0..5 run left to right, top row first; each frame lays one more.
            int[] order = { 0, 5, 2, 3, 1, 4 };
            for (int frame = 0; frame < 6; frame++)
            {
                for (int piece = 0; piece < 6; piece++)
                {
                    // A piece's index in order is the frame that lays it, e.g. piece 4 at frame 5.
                    bool laid = Array.IndexOf(order, piece) <= frame;
                    // Pieces are 30 by 30 on a 3 by 2 grid; this samples each centre, piece 4 at
                    // (45,45).
                    Assert.Equal(laid ? Blue : Red, (uint)Pixel(frames[frame], piece % 3 * 30 + 15, piece / 3 * 30 + 15));
                }
            }
        }

        [Fact]
        public void Split_moves_the_halves_of_the_old_picture_off_to_their_sides()
        {
            WriteableBitmap old = Harness.Plain(120, 90, Red);
            for (int i = 0; i < old.Pixels.Length; i++)
            {
                // i % 120 is x: left half red, right half green.
                old.Pixels[i] = unchecked((int)(i % 120 < 60 ? Red : Green));
            }
            WriteableBitmap[] frames = Frames(new SplitTransition(), old, Harness.Plain(120, 90, Blue));

            Assert.Equal(old.Pixels, frames[0].Pixels);
            // The second frame has moved each half 12 pixels outwards.
            Assert.Equal(new[] { Red, Blue, Blue, Green }, new[] { 47, 48, 71, 72 }.Select(x => (uint)Pixel(frames[1], x, 45)));
            Assert.All(frames[5].Pixels, p => Assert.Equal(Blue, (uint)p));
        }

        [Fact]
        public void Alpha_sweeps_the_new_picture_down_across_the_whole_width()
        {
            WriteableBitmap[] frames = Frames(new ScannerAlphaTransition(), Harness.Plain(120, 110, Red), Harness.Plain(120, 110, Blue));

            // The third call has copied rows 0 to 39 and fades rows 40 to 70.
            Assert.Equal(Blue, (uint)Pixel(frames[2], 60, 39));
            Assert.Equal(Red, (uint)Pixel(frames[2], 60, 72));
            // Column 1 equals column 0 row for row in every frame, so the sweep covers full rows.
            Assert.All(frames, f => Assert.Equal(Enumerable.Range(0, 110).Select(y => Pixel(f, 1, y)), Enumerable.Range(0, 110).Select(y => Pixel(f, 0, y))));
        }

        [Fact]
        public void Card_ends_on_the_new_picture_upright()
        {
            WriteableBitmap next = Harness.Plain(120, 90, Green);
            // Top 45 rows yellow and lower 45 green, so a flipped result would fail both checks
            // below.
            Array.Fill(next.Pixels, unchecked((int)Yellow), 0, 120 * 45);
            WriteableBitmap[] frames = Frames(new CardTransition(), Harness.Plain(120, 90, Red), next);

            Assert.Equal(Yellow, (uint)Pixel(frames[5], 60, 10));
            Assert.Equal(Green, (uint)Pixel(frames[5], 60, 80));
        }

        [Fact]
        public void SampleEffect_starts_from_black_and_takes_the_next_effect_every_sixth_frame()
        {
            BaseEffect effect = new SampleEffect();
            effect.SetEffectIndex(5);       // Fade
            // The first six calls below fade in from black; the seventh returns the new picture
            // unchanged.
            effect.SetEffectIndex(0);       // None
            WriteableBitmap red = Harness.Plain(6, 6, 0xffc00000), blue = Harness.Plain(6, 6, Blue);

            // Shifting by 16 and masking reads the red channel: sixths of 0xc0, the first frame
            // reading 0x1f.
            int[] reds = Enumerable.Range(0, 6).Select(i => (effect.ProcessFrame(red).Pixels[0] >> 16) & 0xff).ToArray();
            Assert.Equal(new[] { 0x1f, 0x40, 0x60, 0x80, 0xa0, 0xc0 }, reds);
            Assert.Equal(Blue, (uint)effect.ProcessFrame(blue).Pixels[0]);
        }

        [Fact]
        public void ResourceBitmap_loads_a_packaged_thumbnail()
        {
            Harness.Start();

            WriteableBitmap bitmap = new ResourceBitmap().getResourceBitmap("EffectImage/None1.jpg");

            Assert.Equal((100, 75), (bitmap.PixelWidth, bitmap.PixelHeight));
            // Every pixel of the 100 by 75 thumbnail is opaque white.
            Assert.All(bitmap.Pixels, p => Assert.Equal(0xffffffff, (uint)p));
        }
    }
}
