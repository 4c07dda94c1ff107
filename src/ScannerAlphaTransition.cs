/*
 * Produces a downward sweep in which the incoming photo replaces the background row by row behind
 * a soft, fading edge. The first call sizes the sweep from the photo height, shows the background
 * in an Image and renders it once into _wbEffect. Every later call keeps blending into _wbEffect
 * in place and returns that same bitmap. Each call makes the rows above the sweep line fully the
 * new photo, fades a band below them from full to almost none, and then moves the line down one
 * step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace GIFSlideshow
{
    public class ScannerAlphaTransition : Effects
    {
          List<WriteableBitmap> ScannerList = new List<WriteableBitmap>();
          int iAngle = 0 ;
          WriteableBitmap _wbEffect;

          double _dScannerHeight = 0;
          double _dScannerOffset = 0 ;
          Image imageBg;
          int _iHeightOffset = 0; 
          public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
          {
              if (_dScannerHeight == 0)
              {
                  // The step is the height divided by 5.5 and the band the height divided by 3.5.
                  // For 110 rows, the line moves 20 rows per call and the band fades over about 31
                  // rows.
                  _dScannerHeight = EffectBitmap.PixelHeight / 5.5;
                  _dScannerOffset = EffectBitmap.PixelHeight / 3.5;
              }
              if (imageBg == null)
              {
                  imageBg = new Image();
                  imageBg.Width = EffectBitmap.PixelWidth;
                  imageBg.Height = EffectBitmap.PixelHeight;
                  imageBg.Source = bgBitmap;
              }
              // Created once from the first EffectBitmap's size. Each later EffectBitmap must have
              // the same pixel size, because setPixels uses one index for both bitmaps.
              if (_wbEffect == null)
              {
                  _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
                  _wbEffect.Render(imageBg, null);
                  _wbEffect.Invalidate();
              }
            
              getCurrentEffect(EffectBitmap);
              return _wbEffect;
          }


          private void getCurrentEffect(WriteableBitmap EffectBitmap)
          {
              int w = EffectBitmap.PixelWidth;
              int h = EffectBitmap.PixelHeight;
              double alpha =0;
              int heightOffset = (int)_dScannerOffset + _iHeightOffset;
              if (heightOffset > h) heightOffset = h;

              for (int i = 0; i < _iHeightOffset && i < h; i++)
              {
                  for (int j = 0; j < w; j++)
                  {
                      setPixels(i, j, EffectBitmap, 1);
                  }
              }

              // Alpha falls from 1 at the sweep line toward 0 at the band's end; in the 110-row
              // example, row 30 of the first call gets about 0.05. Each row blends into what
              // _wbEffect already holds, so a row covered by several bands moves further toward
              // the new photo each time.
              for (int i = _iHeightOffset; i < heightOffset; i++)
              {
                  alpha = (i-_iHeightOffset) / _dScannerOffset;
                  alpha = 1 - alpha;
                  for (int j = 0; j < w; j++)
                  {
                      setPixels(i, j, EffectBitmap, alpha);
                  }
              }

              _wbEffect.Invalidate();
              // Once _iHeightOffset passes the height, every row is copied unchanged and the band
              // loop no longer runs.
              _iHeightOffset += (int)_dScannerHeight;
          }

          /// <summary>
          /// h is the row and w the column. Each blended byte is written back to the position it
          /// came from, and alpha is forced to opaque.
          /// </summary>
          private void setPixels(int h, int w, WriteableBitmap EffectBitmap, double alpha)
          {
              int idx = h * EffectBitmap.PixelWidth + w;
              int color_tmp = EffectBitmap.Pixels[idx];
              uint blue2 = (byte)(color_tmp);
              color_tmp >>= 8;
              uint green2 = (byte)(color_tmp);
              color_tmp >>= 8;
              uint red2 = (byte)(color_tmp);
              color_tmp >>= 8;

              color_tmp = _wbEffect.Pixels[idx];
              uint blue = (byte)(color_tmp);
              color_tmp >>= 8;
              uint green = (byte)(color_tmp);
              color_tmp >>= 8;
              uint red = (byte)(color_tmp);
              color_tmp >>= 8;

              uint r = (uint)(red2 * (alpha) + red * (1 - alpha));
              uint g = (uint)(green2 * (alpha) + green * (1 - alpha));
              uint b = (uint)(blue2 * (alpha) + blue * (1 - alpha));

              int temp = (Int32)(b | g << 8 | r << 16 | 0xFF000000) ;

              _wbEffect.Pixels[idx] = temp;
          }
    }

}
