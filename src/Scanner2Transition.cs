/*
 * Reveals the effect image over the background as four triangular wedges that sweep out from the
 * canvas corners until they cover it after six frames. On the first call the background is placed
 * on a canvas and the effect bitmap becomes an image brush. Each call then advances a frame
 * counter, puts two brush-filled polygons back on the canvas with that frame's point set, and
 * renders the whole canvas into a new bitmap. The twelve point sets are computed once, from the
 * first call's size.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Graphics;
namespace GIFSlideshow
{
    public class Scanner2Transition : Effects
    {
        /// <summary>
        /// Holds the background image for good plus the two polygons of the current frame, added
        /// after it so they sit on top.
        /// </summary>
        private Canvas canvas = new Canvas();
        /// <summary>
        /// Point sets for frames 1 to 6 of the polygon whose wedges grow along the top and bottom
        /// edges; the Y sets below grow along the left and right edges.
        /// </summary>
        private PointCollection ScannerPointCollection1 = new PointCollection();
        private PointCollection ScannerPointCollection2 = new PointCollection();
        private PointCollection ScannerPointCollection3 = new PointCollection();
        private PointCollection ScannerPointCollection4 = new PointCollection();
        private PointCollection ScannerPointCollection5 = new PointCollection();
        private PointCollection ScannerPointCollection6 = new PointCollection();
        private PointCollection ScannerPointCollection1Y = new PointCollection();
        private PointCollection ScannerPointCollection2Y = new PointCollection();
        private PointCollection ScannerPointCollection3Y = new PointCollection();
        private PointCollection ScannerPointCollection4Y = new PointCollection();
        private PointCollection ScannerPointCollection5Y = new PointCollection();
        private PointCollection ScannerPointCollection6Y = new PointCollection();
        private Polygon _ScannerPolygon = new Polygon();
        private Polygon _ScannerPolygonY = new Polygon();
        private WriteableBitmap _wbEffect = null;
        /// <summary>
        /// Counts calls: frames 1 to 6 pick a point set, and later frames keep the sixth set.
        /// </summary>
        private int _iFrameCount = 0;
        ImageBrush _ImageBrush = new ImageBrush();
        public Scanner2Transition()
        {

        }
        private Image imageBg = null;
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgwb, WriteableBitmap bmp)
        {
            if (imageBg == null)
            {
                imageBg = new Image();

                ViscomsoftImageExt.IO.Jpeg.JpegEncoder jpgEncoder = new ViscomsoftImageExt.IO.Jpeg.JpegEncoder();
                string s1 = jpgEncoder.EncodeToString(bgwb);
                byte[] b1 = Convert.FromBase64String(s1);

                System.IO.Stream stream1 = new System.IO.MemoryStream(b1);

                // First call only: the effect bitmap is JPEG-encoded to a Base64 string, decoded
                // to bytes and loaded into a BitmapImage, which becomes the source of the fill
                // brush shared by both polygons.
                string s2 = jpgEncoder.EncodeToString(bmp);
                byte[] b2 = Convert.FromBase64String(s2);

                System.IO.Stream stream2 = new System.IO.MemoryStream(b2);

                BitmapImage bitimg1 = new BitmapImage();

                bitimg1.SetSource(stream1);
                stream1.Dispose();
                stream1.Close();

                BitmapImage bitimg2 = new BitmapImage();

                bitimg2.SetSource(stream2);
                _ImageBrush = new ImageBrush();
                _ImageBrush.ImageSource = bitimg2;

                stream2.Dispose();
                stream2.Close();

                // The background is shown from the passed bitmap directly and stays on the canvas
                // for every later frame.
                imageBg.Source = bgwb;
                imageBg.Width = bgwb.PixelWidth;
                imageBg.Height = bgwb.PixelHeight;

                canvas.Children.Add(imageBg);
            }
            // Canvas and output take the effect bitmap's size on each call, but the point sets
            // keep the first call's size.
            int iCanvasWidth = bmp.PixelWidth;
            int iCanvasHeight = bmp.PixelHeight;
            getCurrentEffect(iCanvasWidth, iCanvasHeight);
            // A new output bitmap per frame, so bitmaps returned earlier are not drawn over.
            _wbEffect = new WriteableBitmap(iCanvasWidth, iCanvasHeight);
            _wbEffect.Render(canvas, null);
            _wbEffect.Invalidate();
            return _wbEffect;
        }
        private void getCurrentEffect(double CanvasWidth, double CanvasHeight)
        {
            _iFrameCount++;
            // The polygons come off before being added again at the end, so the canvas never holds
            // them twice and they stay above the background.
            RemoveAllResource();
            canvas.Width = CanvasWidth;
            canvas.Height = CanvasHeight;
            // Only the first set is checked because both builders fill all twelve sets together on
            // the same call.
            if (ScannerPointCollection1.Count == 0)
            {
                AddPointWidth(CanvasWidth, CanvasHeight);
                AddPointHeight(CanvasWidth, CanvasHeight);
            }
            if (_iFrameCount == 1)
            {
                _ScannerPolygon.Points = ScannerPointCollection1;
                _ScannerPolygonY.Points = ScannerPointCollection1Y;
            }
            else if (_iFrameCount == 2)
            {
                _ScannerPolygon.Points = ScannerPointCollection2;
                _ScannerPolygonY.Points = ScannerPointCollection2Y;
            }
            else if (_iFrameCount == 3)
            {
                _ScannerPolygon.Points = ScannerPointCollection3;
                _ScannerPolygonY.Points = ScannerPointCollection3Y;
            }
            else if (_iFrameCount == 4)
            {
                _ScannerPolygon.Points = ScannerPointCollection4;
                _ScannerPolygonY.Points = ScannerPointCollection4Y;
            }
            else if (_iFrameCount == 5)
            {
                _ScannerPolygon.Points = ScannerPointCollection5;
                _ScannerPolygonY.Points = ScannerPointCollection5Y;
            }
            else if (_iFrameCount == 6)
            {
                _ScannerPolygon.Points = ScannerPointCollection6;
                _ScannerPolygonY.Points = ScannerPointCollection6Y;
            }
            // Every point set contains two opposite canvas corners, so each polygon's bounds span
            // the whole canvas and the shared brush is laid over the same area as the background.
            _ScannerPolygonY.Fill = _ImageBrush;
            _ScannerPolygon.Fill = _ImageBrush;
            canvas.Children.Add(_ScannerPolygon);
            canvas.Children.Add(_ScannerPolygonY);
        }
        private void RemoveAllResource()
        {
            canvas.Children.Remove(_ScannerPolygon);
            canvas.Children.Remove(_ScannerPolygonY);
        }
        /// <summary>
        /// Builds six point sets, each two triangles meeting at the centre: one from the top-left
        /// corner along the top edge to k sixths of the width, one from the bottom-right corner
        /// back along the bottom edge by k sixths. For 600x400 the step is 100 and the centre
        /// (300,200); frame 1 fills (0,0)-(100,0) and (500,400)-(600,400), and frame 6 the full top
        /// and bottom triangles.
        /// </summary>
        private void AddPointWidth(double CanvasWidth, double CanvasHeight)
        {
            //Create Width Points
            int iCenterX = (int)(CanvasWidth / 2);
            int iCenterY = (int)(CanvasHeight / 2);
            // Integer step; the far edge uses the exact width so frame 6 reaches the corner when
            // the width is not a multiple of six, e.g. 605 gives a step of 100 and a last point at
            // 605.
            int iWidth = (int)(CanvasWidth) / 6;

            Point pointCenter = new Point(iCenterX, iCenterY);
            Point point1 = new Point(0, 0);
            Point point2 = new Point(iWidth, 0);
            Point point3 = new Point((iWidth * 2), 0);
            Point point4 = new Point((iWidth * 3), 0);
            Point point5 = new Point((iWidth * 4), 0);
            Point point6 = new Point((iWidth * 5), 0);
            Point point7 = new Point(CanvasWidth, 0);

            Point point8 = new Point(0, CanvasHeight);
            Point point9 = new Point(iWidth, CanvasHeight);
            Point point10 = new Point((iWidth * 2), CanvasHeight);
            Point point11 = new Point((iWidth * 3), CanvasHeight);
            Point point12 = new Point((iWidth * 4), CanvasHeight);
            Point point13 = new Point((iWidth * 5), CanvasHeight);
            Point point14 = new Point(CanvasWidth, CanvasHeight);

            // The centre is listed twice so the outline returns to it between the two triangles,
            // making them one polygon.
            ScannerPointCollection1.Add(pointCenter);
            ScannerPointCollection1.Add(point1);
            ScannerPointCollection1.Add(point2);
            ScannerPointCollection1.Add(pointCenter);
            ScannerPointCollection1.Add(point13);
            ScannerPointCollection1.Add(point14);

            ScannerPointCollection2.Add(pointCenter);
            ScannerPointCollection2.Add(point1);
            ScannerPointCollection2.Add(point3);
            ScannerPointCollection2.Add(pointCenter);
            ScannerPointCollection2.Add(point12);
            ScannerPointCollection2.Add(point14);

            ScannerPointCollection3.Add(pointCenter);
            ScannerPointCollection3.Add(point1);
            ScannerPointCollection3.Add(point4);
            ScannerPointCollection3.Add(pointCenter);
            ScannerPointCollection3.Add(point11);
            ScannerPointCollection3.Add(point14);

            ScannerPointCollection4.Add(pointCenter);
            ScannerPointCollection4.Add(point1);
            ScannerPointCollection4.Add(point5);
            ScannerPointCollection4.Add(pointCenter);
            ScannerPointCollection4.Add(point10);
            ScannerPointCollection4.Add(point14);

            ScannerPointCollection5.Add(pointCenter);
            ScannerPointCollection5.Add(point1);
            ScannerPointCollection5.Add(point6);
            ScannerPointCollection5.Add(pointCenter);
            ScannerPointCollection5.Add(point9);
            ScannerPointCollection5.Add(point14);

            ScannerPointCollection6.Add(pointCenter);
            ScannerPointCollection6.Add(point1);
            ScannerPointCollection6.Add(point7);
            ScannerPointCollection6.Add(pointCenter);
            ScannerPointCollection6.Add(point8);
            ScannerPointCollection6.Add(point14);
        }
        /// <summary>
        /// Same scheme turned a quarter: one triangle from the bottom-left corner up the left edge
        /// and one from the top-right corner down the right edge, each k sixths of the height long.
        /// For a height of 400 the step is 66, so frame 1 covers the left edge from 330 to 400 and
        /// the right edge from 0 to 66.
        /// </summary>
        private void AddPointHeight(double CanvasWidth, double CanvasHeight)
        {
            //Create Height Points
            int iCenterX = (int)(CanvasWidth / 2);
            int iCenterY = (int)(CanvasHeight / 2);
            int iHeight = (int)(CanvasHeight) / 6;

            Point pointCenter = new Point(iCenterX, iCenterY);
            Point point1 = new Point(0, 0);
            Point point2 = new Point(0, iHeight);
            Point point3 = new Point(0, (iHeight * 2));
            Point point4 = new Point(0, (iHeight * 3));
            Point point5 = new Point(0, (iHeight * 4));
            Point point6 = new Point(0, (iHeight * 5));
            Point point7 = new Point(0, CanvasHeight);

            Point point8 = new Point(CanvasWidth, 0);
            Point point9 = new Point(CanvasWidth, iHeight);
            Point point10 = new Point(CanvasWidth, (iHeight * 2));
            Point point11 = new Point(CanvasWidth, (iHeight * 3));
            Point point12 = new Point(CanvasWidth, (iHeight * 4));
            Point point13 = new Point(CanvasWidth, (iHeight * 5));
            Point point14 = new Point(CanvasWidth, CanvasHeight);

            ScannerPointCollection1Y.Add(pointCenter);
            ScannerPointCollection1Y.Add(point7);
            ScannerPointCollection1Y.Add(point6);
            ScannerPointCollection1Y.Add(pointCenter);
            ScannerPointCollection1Y.Add(point8);
            ScannerPointCollection1Y.Add(point9);

            ScannerPointCollection2Y.Add(pointCenter);
            ScannerPointCollection2Y.Add(point7);
            ScannerPointCollection2Y.Add(point5);
            ScannerPointCollection2Y.Add(pointCenter);
            ScannerPointCollection2Y.Add(point8);
            ScannerPointCollection2Y.Add(point10);

            ScannerPointCollection3Y.Add(pointCenter);
            ScannerPointCollection3Y.Add(point7);
            ScannerPointCollection3Y.Add(point4);
            ScannerPointCollection3Y.Add(pointCenter);
            ScannerPointCollection3Y.Add(point8);
            ScannerPointCollection3Y.Add(point11);

            ScannerPointCollection4Y.Add(pointCenter);
            ScannerPointCollection4Y.Add(point7);
            ScannerPointCollection4Y.Add(point3);
            ScannerPointCollection4Y.Add(pointCenter);
            ScannerPointCollection4Y.Add(point8);
            ScannerPointCollection4Y.Add(point12);

            ScannerPointCollection5Y.Add(pointCenter);
            ScannerPointCollection5Y.Add(point7);
            ScannerPointCollection5Y.Add(point2);
            ScannerPointCollection5Y.Add(pointCenter);
            ScannerPointCollection5Y.Add(point8);
            ScannerPointCollection5Y.Add(point13);

            // At frame 6 these are the full left and right triangles; with the other polygon's
            // full top and bottom triangles, the four cover the whole canvas.
            ScannerPointCollection6Y.Add(pointCenter);
            ScannerPointCollection6Y.Add(point7);
            ScannerPointCollection6Y.Add(point1);
            ScannerPointCollection6Y.Add(pointCenter);
            ScannerPointCollection6Y.Add(point8);
            ScannerPointCollection6Y.Add(point14);
        }
    }
}
