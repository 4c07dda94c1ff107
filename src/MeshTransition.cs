/*
 * Shows a striped mesh image that shrinks away to reveal the effect bitmap. A canvas holds the
 * effect bitmap as its base image. On the first call, a mesh bitmap is built from short bands of
 * rows sampled from both bitmaps, passed through a JPEG round trip, and set as the fill of a
 * polygon drawn over the base. Each call rebuilds the polygon's points from a frame counter and
 * renders the canvas into a fresh bitmap. Both bitmaps must share pixel dimensions, because the
 * mesh indexes both with the background's width.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Shapes;
using ViscomsoftImageExt.IO.Jpeg;

namespace GIFSlideshow
{
    public class MeshTransition : Effects
    {
        Random rand = new Random(DateTime.Now.Second);
        Canvas canvas = new Canvas();
        Image imageBg;
        WriteableBitmap _wbEffect;
        WriteableBitmap _wbBg;
        PointCollection StarPointCollection = new PointCollection();
        Polygon _StarPolygon = new Polygon();
        ImageBrush _ImageBrush = new ImageBrush();

        /// <summary>
        /// Steps of a third of the height and width that move the polygon's cut points each frame.
        /// </summary>
        double _dHeightOffset;
        double _dWidthOffset;

        double rectCenterLeft;
        double rectCenterTop;
        /// <summary>
        /// Band pitch: the mesh has 40 bands, each one pitch high.
        /// </summary>
        double _dheight;
        int _iFrameCount;
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {

            if (imageBg == null)
            {
                imageBg = new Image();
                imageBg.Source = EffectBitmap;
                imageBg.Width = EffectBitmap.PixelWidth;
                imageBg.Height = EffectBitmap.PixelHeight;
                canvas.Children.Add(imageBg);
                // On the first call this only clears, since no points or polygon exist yet.
                RemoveAllResource();

                _dWidthOffset = EffectBitmap.PixelWidth / 3.0;
                _dHeightOffset = EffectBitmap.PixelHeight / 3.0;
                _dheight = EffectBitmap.PixelHeight / 40.0;
            }

            if (wbMesh == null)
            {
                getCurrentEffect(EffectBitmap, bgBitmap);
            }

            getCurrentPolygon(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

            _wbEffect.Render(canvas, null);
            _wbEffect.Invalidate();

            return _wbEffect;
        }

        WriteableBitmap wbMesh;
        private void getCurrentEffect(WriteableBitmap EffectBitmap, WriteableBitmap bgBitmap)
        {
            wbMesh = new WriteableBitmap(bgBitmap.PixelWidth, bgBitmap.PixelHeight);

            int iTop = 0;
            int iNum = 5;
            int iAlpha = 0xff;

            bool b = false;
            // Example: a height of 400 gives a pitch of 10, so band 2 starts at row 20 and fills
            // (int)(10 / 1.5) = 6 rows, 20 to 25, leaving rows 26 to 29 unset.
            for (int j = 0; j < 40; j++)
            {
                iTop = (int)(j * _dheight);
                for (int m = iTop; m < (int)(_dheight / 1.5) + iTop; m++)
                {
                    // rem the line
                    if (m % 3 == 0)
                    {
                        b = true;
                    }

                    for (int i = 0; i < bgBitmap.PixelWidth; i++)
                    {
                        // iNum starts at 5, so a row first skips three columns and then writes
                        // five: columns 3 to 7 are written, 8 to 10 skipped, 11 to 15 written.
                        // iNum is carried between rows, so the pattern can shift from row to row.
                        if (iNum >= 5)
                        {
                            i += 3;
                            iNum = 0;

                            if (i >= bgBitmap.PixelWidth)
                            {
                                break;
                            }

                            // rem vertical line
                            if (i % 3 == 0)
                            {
                                b = true;
                            }

                            iAlpha = 0xff;
                        }
                        int index = m * bgBitmap.PixelWidth + i;
                        int iColor = 0;
                        // b is true only for the first pixel written on a row whose index is a
                        // multiple of 3, or for the first pixel after a skip that lands on a
                        // multiple of 3; that pixel comes from EffectBitmap and all others from
                        // bgBitmap.
                        if (b)
                        {
                            iColor = EffectBitmap.Pixels[index];
                        }
                        else
                        {
                            iColor = bgBitmap.Pixels[index];
                        }

                        int iB = iColor & 0xFF;
                        iColor >>= 8;
                        int iG = iColor & 0xFF;
                        iColor >>= 8;
                        int iR = iColor & 0xFF;
                        int iA = iAlpha;

                        // Written pixels are opaque; rows and columns that are never visited keep
                        // the bitmap's initial value.
                        int iNewColor = iB | iG << 8 | iR << 16 | iA << 24;
                        wbMesh.Pixels[index] = iNewColor;

                        iNum++;
                        b = false;
                        iAlpha = 0xff;
                    }
                }
            }
            wbMesh.Invalidate();

            // The mesh is encoded to a base64 JPEG string, decoded to bytes and loaded into a
            // BitmapImage, which becomes the polygon brush.
            JpegEncoder encoder = new JpegEncoder();
            string str64 = encoder.EncodeToString(wbMesh);
            byte[] filebytes = Convert.FromBase64String(str64);
            System.IO.Stream myStream = new System.IO.MemoryStream(filebytes);
            BitmapImage img = new BitmapImage();
            img.SetSource(myStream);
            _ImageBrush.ImageSource = img;

            myStream.Dispose();
            myStream.Close();
        }

        #region Animation
        private void getCurrentPolygon(double CanvasWidth, double CanvasHeight)
        {
            _iFrameCount++;
            RemoveAllResource();
            canvas.Width = CanvasWidth;
            canvas.Height = CanvasHeight;

            // Calls 1 to 3 draw a pentagon covering the whole canvas with the top-left corner cut
            // from (0, top) to (left, 0). On a 600 by 300 canvas, call 1 cuts nothing, call 2 cuts
            // from (0,100) to (200,0), and call 3 from (0,200) to (400,0).
            if (_iFrameCount <= 3)
            {
                //p1, p2, p3, p4, p5

                Point p1 = new Point(0, rectCenterTop);
                Point p2 = new Point(rectCenterLeft, 0);
                Point p3 = new Point(CanvasWidth, 0);
                Point p4 = new Point(CanvasWidth, CanvasHeight);
                Point p5 = new Point(0, CanvasHeight);

                StarPointCollection.Add(p1);
                StarPointCollection.Add(p2);
                StarPointCollection.Add(p3);
                StarPointCollection.Add(p4);
                StarPointCollection.Add(p5);

                rectCenterLeft += _dWidthOffset;
                rectCenterTop += _dHeightOffset;
            }
            else
            {
                // From call 4 on, the polygon is a bottom-right triangle. On a 600 by 300 canvas,
                // call 4 uses (200,300), (600,300) and (600,100), call 5 a smaller triangle, and
                // call 6 collapses to the corner, so the mesh is gone.
                if (_iFrameCount == 4)
                {
                    rectCenterLeft = 0;
                    rectCenterTop = 0;
                }

                rectCenterLeft += _dWidthOffset;
                rectCenterTop += _dHeightOffset;

                Point p1 = new Point(rectCenterLeft, CanvasHeight);
                Point p2 = new Point(CanvasWidth, rectCenterTop);
                Point p3 = new Point(CanvasWidth, CanvasHeight);

                StarPointCollection.Add(p1);
                StarPointCollection.Add(p3);
                StarPointCollection.Add(p2);
            }

            _StarPolygon.Points = StarPointCollection;
            _StarPolygon.Fill = _ImageBrush;
            canvas.Children.Add(_StarPolygon);
        }

        /// <summary>
        /// Runs before each rebuild, so the points start empty and the polygon is re-added exactly
        /// once, above the base image.
        /// </summary>
        private void RemoveAllResource()
        {
            StarPointCollection.Clear();
            canvas.Children.Remove(_StarPolygon);
        }

        #endregion
    }
}
