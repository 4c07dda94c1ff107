/*
 * Reveals an effect bitmap over a background as a six-by-three grid of tiles that swing around
 * their vertical axis. The first call fixes the tile size, cuts both bitmaps into 18 tiles in row
 * order, and places 18 Image elements on a canvas. Every call draws the full background, sets each
 * tile Image to its effect tile under a shared PlaneProjection whose RotationY steps down, and
 * renders the canvas on top. At 90 degrees the tiles are edge-on, so the background shows; from
 * the sixth call on they lie flat at 0.
 */
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Generic;


namespace GIFSlideshow
{
    public class MagicTransition : Effects
    {
        Canvas canvas = new Canvas();
        Image image = new Image();
        WriteableBitmap _wbEffect;
        /// <summary>
        /// One projection object is shared by every tile, so all tiles always have the same
        /// rotation.
        /// </summary>
        PlaneProjection planeproject = new PlaneProjection();

        /// <summary>
        /// Counts calls; getCurrentEffect maps steps 0 to 5 to angles and leaves the last angle in
        /// place after that.
        /// </summary>
        int _iStep;
        int _iImageWidth;
        int _iImageHeight;

        Image imageSource;
        Image imageBg;

        List<WriteableBitmap> SourceSmallBitmapList = new List<WriteableBitmap>();
        List<WriteableBitmap> BgSmallBitmapList = new List<WriteableBitmap>();

        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);

            // Integer division: a 605 by 301 bitmap gives 100 by 100 tiles, and the 5-pixel and
            // 1-pixel remainders on the right and bottom are never covered by a tile, so the
            // background shows there.
            if (_iImageWidth == 0)
            {
                _iImageWidth = EffectBitmap.PixelWidth / 6;
            }

            if (_iImageHeight == 0)
            {
                _iImageHeight = EffectBitmap.PixelHeight / 3;
                canvas.Width = EffectBitmap.PixelWidth;
                canvas.Height = EffectBitmap.PixelHeight;
            }

            // The Images are bound to the first call's bitmaps; on later calls the arguments only
            // set the output size.
            if (imageSource == null)
            {
                imageSource = new Image();
                imageSource.Source = EffectBitmap;
                imageSource.Width = EffectBitmap.PixelWidth;
                imageSource.Height = EffectBitmap.PixelHeight;
            }

            if (imageBg == null)
            {
                imageBg = new Image();
                imageBg.Source = bgBitmap;
                imageBg.Width = EffectBitmap.PixelWidth;
                imageBg.Height = EffectBitmap.PixelHeight;
            }

            if (SourceSmallBitmapList.Count == 0)
            {
                FindAllSourceSmallBitmap();
            }

            // Canvas children are created only here, right after the lists are filled, so each
            // child index matches a tile list index.
            if (BgSmallBitmapList.Count == 0)
            {
                FindAllBgSmallBitmap();
                arrangementCanvasImage();
            }

            // The background goes first and the canvas second, so the background shows wherever
            // tiles are edge-on or absent.
            _wbEffect.Render(imageBg, null);
            _wbEffect.Invalidate();
            getCurrentEffect();
            _wbEffect.Render(canvas, null);
            _wbEffect.Invalidate();

            return _wbEffect;
        }

        private void FindAllSourceSmallBitmap()
        {
            // Index i maps to row i / 6 and column i % 6; for example, i = 8 with 100 by 100 tiles
            // starts at left 200, top 100.
            for (int i = 0; i < 18; i++)
            {
                if (i < 6)
                {
                    getAllSourceSmallBitmap(i * _iImageWidth, 0);
                }
                else if (i >= 6 && i < 12)
                {
                    getAllSourceSmallBitmap((i - 6) * _iImageWidth, _iImageHeight);
                }
                else if (i >= 12 && i < 18)
                {
                    getAllSourceSmallBitmap((i - 12) * _iImageWidth, _iImageHeight * 2);
                }
            }
        }

        private void FindAllBgSmallBitmap()
        {
            for (int i = 0; i < 18; i++)
            {
                if (i < 6)
                {
                    getAllBgSmallBitmap(i * _iImageWidth, 0);
                }
                else if (i >= 6 && i < 12)
                {
                    getAllBgSmallBitmap((i - 6) * _iImageWidth, _iImageHeight);
                }
                else if (i >= 12 && i < 18)
                {
                    getAllBgSmallBitmap((i - 12) * _iImageWidth, _iImageHeight * 2);
                }
            }
        }

        private void getAllBgSmallBitmap(int left, int top)
        {
            // Negative offsets move the tile's top-left corner to the bitmap origin, and the
            // tile-sized bitmap clips the rest.
            TranslateTransform trans = new TranslateTransform();
            trans.X = -left;
            trans.Y = -top;
            WriteableBitmap wb1 = new WriteableBitmap(_iImageWidth, _iImageHeight);
            wb1.Render(imageBg, trans);
            wb1.Invalidate();
            BgSmallBitmapList.Add(wb1);
        }

        private void getAllSourceSmallBitmap(int left, int top)
        {
            TranslateTransform trans = new TranslateTransform();
            trans.X = -left;
            trans.Y = -top;
            WriteableBitmap wb1 = new WriteableBitmap(_iImageWidth, _iImageHeight);
            wb1.Render(imageSource, trans);
            wb1.Invalidate();
            SourceSmallBitmapList.Add(wb1);
        }

        private void arrangementCanvasImage()
        {
            for (int i = 0; i < 18; i++)
            {
                if (i < 6)
                {
                    setCanvasImagePos(i * _iImageWidth, 0);
                }
                else if (i >= 6 && i < 12)
                {
                    setCanvasImagePos((i - 6) * _iImageWidth, _iImageHeight);
                }
                else if (i >= 12 && i < 18)
                {
                    setCanvasImagePos((i - 12) * _iImageWidth, _iImageHeight * 2);
                }
            }
        }

        private void setCanvasImagePos(double left, double top)
        {
            Image currentImg = new Image();
            // Each Image is one pixel larger than a tile and shifted one pixel right and down, so
            // neighbouring tiles overlap by a pixel.
            currentImg.Width = _iImageWidth + 1;
            currentImg.Height = _iImageHeight + 1;
            canvas.Children.Add(currentImg);
            currentImg.SetValue(Canvas.LeftProperty, left + 1);
            currentImg.SetValue(Canvas.TopProperty, top + 1);
        }

        private void getCurrentEffect()
        {
            // Angles fall through 90, 70, 50, 30, 10 and 0 over the first six calls.
            if (_iStep == 0)
            {
                planeproject.RotationY = 90;
            }
            else if (_iStep == 1)
            {
                planeproject.RotationY = 70;
            }
            else if (_iStep == 2)
            {
                planeproject.RotationY = 50;
            }
            else if (_iStep == 3)
            {
                planeproject.RotationY = 30;
            }
            else if (_iStep == 4)
            {
                planeproject.RotationY = 10;
            }
            else if (_iStep == 5)
            {
                planeproject.RotationY = 0;
            }

            int iCount =  canvas.Children.Count;
            for (int i = 0; i < iCount; i++)
            {
                // Every branch assigns the tile with the same index, so each child shows the
                // matching effect tile at any step.
                if (_iStep < 3)
                {
                    ((Image)canvas.Children[i]).Source = SourceSmallBitmapList[i];
                }
                else 
                {
                    if (i < 6)
                    {
                        ((Image)canvas.Children[i]).Source = SourceSmallBitmapList[i];
                    }
                    else if (i >= 6 && i < 12)
                    {
                        ((Image)canvas.Children[i]).Source = SourceSmallBitmapList[i];
                    }
                    else if (i >= 12 && i < 18)
                    {
                        ((Image)canvas.Children[i]).Source = SourceSmallBitmapList[i];
                    }
                }
                
                // The rotation centre is half the tile Image's height, that is (tile height + 1) /
                // 2.
                planeproject.CenterOfRotationY = ((Image)canvas.Children[i]).Height / 2;
                canvas.Children[i].Projection = planeproject;
            }

            _iStep++;
        }
    }
}
