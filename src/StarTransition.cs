/*
 * Renders a star-wipe transition: each call returns a frame in which a four-pointed star, filled
 * with the incoming photo, spreads over the background photo until it covers the whole picture.
 * The star's tips always touch the middle of each canvas edge. On the first call, both photos are
 * round-tripped through JPEG into new images. The background goes into an Image at the bottom of a
 * reused canvas, and the incoming photo becomes the polygon's brush. Every call after that widens
 * a centre square by a sixth of the picture, rebuilds the star around its corners and renders the
 * canvas into a fresh bitmap.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using ViscomsoftImageExt.IO.Jpeg;

namespace GIFSlideshow
{
  public class StarTransition : Effects
  {
    private Polygon _StarPolygon = new Polygon();
    /// <summary>
    /// Its Width and Height set the square that lies between the star's four tips; they grow each
    /// frame.
    /// </summary>
    private Rectangle rectCenter = new Rectangle();
      private Canvas canvas = new Canvas();
      private Image imageBg = new Image();
      private PointCollection StarPointCollection = new PointCollection();
      WriteableBitmap _wbEffect;

      WriteableBitmap _wbBg;

      /// <summary>
      /// Set once the star reaches the canvas width and never cleared, so an instance plays the
      /// transition only once and then keeps returning its last frame.
      /// </summary>
      bool _bIsStopAnimation = false;

      ImageBrush _ImageBrush;
      ImageBrush _ImageBgBrush;
      int rectCenterWidth ;
      int rectCenterHeight ;
      public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgwb, WriteableBitmap bmp)
      {
          // Only the first call decodes the two arguments. Later calls ignore their pixels and use
          // bmp only for its size.
          if (_ImageBrush == null)
          {
              var jpegEncoder = new JpegEncoder();
              string base64Str = jpegEncoder.EncodeToString(bgwb);
              byte[] FileToBytes = Convert.FromBase64String(base64Str);
              Stream streamBg = new MemoryStream(FileToBytes);

              string base64Str2 = jpegEncoder.EncodeToString(bmp);
              byte[] FileToBytes2 = Convert.FromBase64String(base64Str2);
              Stream stream = new MemoryStream(FileToBytes2);


              BitmapImage bitmap = new BitmapImage();
              bitmap.SetSource(streamBg);

              _wbBg = new WriteableBitmap(bitmap);
              _wbBg.Invalidate();
              streamBg.Dispose();
              streamBg.Close();
         
              BitmapImage bitmap2 = new BitmapImage();
              bitmap2.SetSource(stream);

              _ImageBrush = new ImageBrush();
              _ImageBrush.ImageSource = bitmap2;

              stream.Dispose();
              stream.Close();

              imageBg.Source = _wbBg;
              imageBg.Width = _wbBg.PixelWidth;
              imageBg.Height = _wbBg.PixelHeight;
              canvas.Children.Add(imageBg);

              RemoveAllResource();
          }
          int width = bmp.PixelWidth;
          int height = bmp.PixelHeight;

          if (!_bIsStopAnimation)
          {
              // Example: a 600-pixel-wide photo grows the square by 100 per call and reaches 600
              // on the sixth call, where getCurrentEffect sets the stop flag. The seventh call
              // returns that sixth frame again.
              rectCenterWidth += width / 6;
              rectCenterHeight += height / 6;
              rectCenter.Width = rectCenterWidth;
              rectCenter.Height = rectCenterHeight;
              getCurrentEffect(width,height); 
              // A new bitmap each frame, so frames returned earlier are not overwritten by later
              // ones.
              _wbEffect = new WriteableBitmap(width, height);
              canvas.Background = _ImageBgBrush;
              _wbEffect.Render(canvas,null);
              _wbEffect.Invalidate();
          }


        
      
          return _wbEffect;
      }

      private Canvas getCurrentEffect(double CanvasWidth, double CanvasHeight)
      { 
        
          // Drops the previous frame's points and removes the star and square from the canvas, so
          // they are re-added above imageBg, which stays the first child.
          RemoveAllResource();
          canvas.Width = CanvasWidth;
          canvas.Height = CanvasHeight;
      

          canvas.Children.Add(rectCenter);
          double centerPointX = CanvasWidth / 2;
          double centerPointY = CanvasHeight / 2;

          // Centres the square and clamps it to the canvas. Once the square is at least as large
          // as the canvas, its corners sit on the edges and the star fills the whole canvas.
          double rectX = (CanvasWidth - rectCenter.Width) / 2 ;
          if (rectX < 0) rectX = 0;

          double rectY = (CanvasHeight - rectCenter.Height) / 2 ;
          if(rectY <=0 ) rectY = 0;
          
          double x2 = rectX + rectCenter.Width;
          if(x2 > CanvasWidth) x2 = CanvasWidth;
          
          double y2 = rectY + rectCenter.Height;
          if(y2 > CanvasHeight) y2 = CanvasHeight;

          // The stop test looks at width only; the height is clamped above but not checked.
          if (x2 >= CanvasWidth) _bIsStopAnimation = true;


          // The points run clockwise from the left-edge midpoint. They alternate an edge midpoint
          // (a tip) with a square corner (an inner corner), which gives a four-pointed star.
          Point p1 = new Point(0, centerPointY);
          Point p2 = new Point(rectX, rectY);
          Point p3 = new Point(centerPointX, 0);
          Point p4 = new Point(x2, rectY);
          Point p5 = new Point(CanvasWidth, centerPointY);
          Point p6 = new Point(x2, y2);
          Point p7 = new Point(centerPointX, CanvasHeight);
          Point p8 = new Point(rectX, y2);

          StarPointCollection.Add(p1);
          StarPointCollection.Add(p2);
          StarPointCollection.Add(p3);
          StarPointCollection.Add(p4);
          StarPointCollection.Add(p5);
          StarPointCollection.Add(p6);
          StarPointCollection.Add(p7);
          StarPointCollection.Add(p8);
        


          _StarPolygon.Points = StarPointCollection;
        
          _StarPolygon.Fill = _ImageBrush;
        

          canvas.Children.Add(_StarPolygon);

          return canvas;
      }

      private void RemoveAllResource()
      {
          StarPointCollection.Clear();
          canvas.Children.Remove(_StarPolygon);
          canvas.Children.Remove(rectCenter);

      }
    
  }
}
