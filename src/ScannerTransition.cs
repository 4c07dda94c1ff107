/*
 * Builds a sweep transition over six calls. The first call puts the background into an Image on a
 * shared canvas and turns a JPEG-decoded copy of the incoming frame into an image brush. Each call
 * then runs getCurrentEffect, which steps a counter and swaps the canvas's polygon for a new one
 * outlined by that step's point collection and filled with the brush. The canvas is then rendered
 * into a fresh bitmap. AddPoint builds the six collections once, each reaching further round the
 * frame's edge from its centre.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using ViscomsoftImageExt.IO.Jpeg;
using System.IO;
using System.Windows.Threading;


namespace GIFSlideshow
{
    public class ScannerTransition:Effects
    {

        private Canvas canvas = new Canvas();
        private Image imageBg;

        private WriteableBitmap _wbEffect;
 
        /// <summary>
        /// One outline per step: collection n is used on the nth call, and none is picked after the
        /// sixth.
        /// </summary>
        private PointCollection ScannerPointCollection1 = new PointCollection();
        private PointCollection ScannerPointCollection2 = new PointCollection();
        private PointCollection ScannerPointCollection3 = new PointCollection();
        private PointCollection ScannerPointCollection4 = new PointCollection();
        private PointCollection ScannerPointCollection5 = new PointCollection();
        private PointCollection ScannerPointCollection6 = new PointCollection();
        private Polygon _ScannerPolygon = new Polygon();

        private ImageBrush _ImageBrush = new ImageBrush();

        /// <summary>
        /// Counts calls, reaching 1 on the first; it picks the outline and is never reset.
        /// </summary>
        private int _iFrameCount;

        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgwb, WriteableBitmap bmp)
        {

            // Only the first call's images are used; later calls read nothing from bmp but its
            // pixel size.
            if (imageBg == null)
            {
                imageBg = new Image();

                // JPEG round trip: the encoder returns the image as a Base64 string, which is
                // decoded back to bytes and wrapped in a stream for BitmapImage to load.
                JpegEncoder _JpegEncoder = new JpegEncoder();
                string strBg = _JpegEncoder.EncodeToString(bgwb);
                byte[] buffer = Convert.FromBase64String(strBg);
                Stream streamsave = new MemoryStream(buffer);


                string strEffect = _JpegEncoder.EncodeToString(bmp);
                byte[] buffer1 = Convert.FromBase64String(strEffect);
                Stream streamsave1 = new MemoryStream(buffer1);

               


                BitmapImage _bitmapImage = new BitmapImage();
                _bitmapImage.SetSource(streamsave);
                streamsave.Dispose();
                streamsave.Close();

                BitmapImage _bitmapImage2 = new BitmapImage();
                _bitmapImage2.SetSource(streamsave1);

                _ImageBrush = new ImageBrush();
                _ImageBrush.ImageSource = _bitmapImage2;

                streamsave1.Dispose();
                streamsave1.Close();

                // The background is the canvas's first child, so each polygon added later is drawn
                // over it.
                imageBg.Source = bgwb;
                imageBg.Width = bgwb.PixelWidth;
                imageBg.Height = bgwb.PixelHeight;
                canvas.Children.Add(imageBg);

            }

            int iWidth = bmp.PixelWidth;
            int iHeight = bmp.PixelHeight;



            getCurrentEffect(iWidth, iHeight);
            _wbEffect = new WriteableBitmap(iWidth,iHeight);
            _wbEffect.Render(canvas, null);
            _wbEffect.Invalidate();
            return _wbEffect;
        }


        private void getCurrentEffect(double CanvasWidth, double CanvasHeight)
        {
            // Incremented before the selection below, so the first call uses collection 1.
            _iFrameCount++;
            RemoveAllResource();
            canvas.Width = CanvasWidth;
            canvas.Height = CanvasHeight;
            // A fresh polygon each call; the previous one was just taken off the canvas, so only
            // one outline is drawn at a time.
            _ScannerPolygon = new Polygon();
 

            // Points are built once, from the first call's width and height; later size changes do
            // not move them.
            if(ScannerPointCollection1.Count==0)
            {
                AddPoint(CanvasWidth,CanvasHeight);
            }

            // From the seventh call on, no branch matches and the new polygon is given no outline
            // here.
            if (_iFrameCount == 1)
            {
                _ScannerPolygon.Points = ScannerPointCollection1;
            }
            else if (_iFrameCount==2)
            {
                _ScannerPolygon.Points = ScannerPointCollection2;
            }
            else if (_iFrameCount == 3)
            {
                _ScannerPolygon.Points = ScannerPointCollection3;
            }
            else if (_iFrameCount == 4)
            {
                _ScannerPolygon.Points = ScannerPointCollection4;
            }
            else if (_iFrameCount == 5)
            {
                _ScannerPolygon.Points = ScannerPointCollection5;
            }
            else if (_iFrameCount == 6)
            {
                _ScannerPolygon.Points = ScannerPointCollection6;
            }


            _ScannerPolygon.Fill = _ImageBrush;

            canvas.Children.Add(_ScannerPolygon);

        }

        private void RemoveAllResource()
        {
 
            // Takes off the polygon added by the previous call before a new one goes on.
            canvas.Children.Remove(_ScannerPolygon);
        }

        private void AddPoint(double CanvasWidth,double CanvasHeight)
        {

         

            // Centre, truncated to whole pixels. For a 100 x 80 frame: centre (50,40), top-right
            // (100,0), bottom-left (0,80), left middle (0,40).
            int x = (int)(CanvasWidth / 2);
            int y = (int)(CanvasHeight / 2);

            Point pt1 = new Point(CanvasWidth,0);
            Point pt2 = new Point(x, y);
            Point pt3 = new Point(0, CanvasHeight);
            Point pt4 = new Point(0, y);
            ScannerPointCollection1.Add(pt1);
            ScannerPointCollection1.Add(pt2);
            ScannerPointCollection1.Add(pt3);
            ScannerPointCollection1.Add(pt4);
            ScannerPointCollection1.Add(pt2);


            // With the same 100 x 80 frame: bottom-right (100,80), top middle (50,0), top-left
            // (0,0).
            Point pt5 = new Point(CanvasWidth, CanvasHeight);
            Point pt6 = new Point(x, 0);
            Point pt7 = new Point(0, 0);
            ScannerPointCollection2.Add(pt5);
            ScannerPointCollection2.Add(pt2);
            ScannerPointCollection2.Add(pt3);
            ScannerPointCollection2.Add(pt7);
            ScannerPointCollection2.Add(pt6);
            ScannerPointCollection2.Add(pt2);


            // From here each outline starts at the centre and runs from bottom-left up the left
            // edge and across the top to top-right, and later ones add points after that.
            ScannerPointCollection3.Add(pt2);
            ScannerPointCollection3.Add(pt3);
            ScannerPointCollection3.Add(pt4);
            ScannerPointCollection3.Add(pt7);
            ScannerPointCollection3.Add(pt6);
            ScannerPointCollection3.Add(pt1);
            ScannerPointCollection3.Add(pt2);


            // The right edge, 20 pixels below the vertical middle: (100,60) for 100 x 80.
            Point pt8 = new Point(CanvasWidth, Math.Abs(CanvasHeight / 2 + 20));
            ScannerPointCollection4.Add(pt2);
            ScannerPointCollection4.Add(pt3);
            ScannerPointCollection4.Add(pt4);
            ScannerPointCollection4.Add(pt7);
            ScannerPointCollection4.Add(pt6);
            ScannerPointCollection4.Add(pt1);
            ScannerPointCollection4.Add(pt8);


            // The bottom edge, 20 pixels right of the horizontal middle: (70,80); pt10 is the
            // bottom-right corner.
            Point pt9 = new Point(Math.Abs(CanvasWidth / 2 + 20), CanvasHeight);
            Point pt10 = new Point(CanvasWidth,CanvasHeight);

            ScannerPointCollection5.Add(pt2);
            ScannerPointCollection5.Add(pt3);
            ScannerPointCollection5.Add(pt4);
            ScannerPointCollection5.Add(pt7);
            ScannerPointCollection5.Add(pt6);
            ScannerPointCollection5.Add(pt1);
            ScannerPointCollection5.Add(pt8);
            ScannerPointCollection5.Add(pt10);
            ScannerPointCollection5.Add(pt9);


            // The same spot as pt3, the bottom-left corner, so the last outline goes all the way
            // round back to where it began.
            Point pt11 = new Point(0,CanvasHeight);
            ScannerPointCollection6.Add(pt2);
            ScannerPointCollection6.Add(pt3);
            ScannerPointCollection6.Add(pt4);
            ScannerPointCollection6.Add(pt7);
            ScannerPointCollection6.Add(pt6);
            ScannerPointCollection6.Add(pt1);
            ScannerPointCollection6.Add(pt8);
            ScannerPointCollection6.Add(pt10);
            ScannerPointCollection6.Add(pt9);
            ScannerPointCollection6.Add(pt11);



        }
 
     
      

     

    }
}
