/*
 * Builds up the effect image over the background one tile at a time. On the first call the
 * background is drawn once into a persistent output bitmap, and the effect image is cut into the
 * six tiles of a three-by-two grid. Each call then pastes one more tile into that same bitmap at
 * its grid position, so tiles accumulate and every call returns the same bitmap object. The tile
 * order is fixed by the step number, and calls after the sixth paste nothing.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Graphics;

namespace GIFSlideshow
{
    public class MergerTransition : Effects
    {
        private int _iStep;
        /// <summary>
        /// Output shared across calls; created from the first effect bitmap's size and never
        /// replaced.
        /// </summary>
        private WriteableBitmap _wbEffect;
        private Canvas canvas = new Canvas();
        /// <summary>
        /// Reused to carry whichever tile is pasted in the current step.
        /// </summary>
        private Image image = new Image();
        /// <summary>
        /// The six tiles in row-major order: indices 0 to 2 are the top row left to right, 3 to 5
        /// the bottom row.
        /// </summary>
        private List<WriteableBitmap> WBitmapList = new List<WriteableBitmap>();
        public MergerTransition()
        {

        }
        private Image imagebg=null;
        private Image imagesource=null;
        public override WriteableBitmap getCurrentBitmap(WriteableBitmap bgBitmap, WriteableBitmap EffectBitmap)
        {
            if (_wbEffect == null)
                _wbEffect = new WriteableBitmap(EffectBitmap.PixelWidth, EffectBitmap.PixelHeight);
            
            if (imagebg == null)
            {
                 imagebg = new Image();
                 imagebg.Source = bgBitmap;
                 imagebg.Width = bgBitmap.PixelWidth;
                 imagebg.Height = bgBitmap.PixelHeight;
                 imagesource = new Image();
                imagesource.Source = EffectBitmap;
                // The effect image is sized to the background's pixel dimensions, and the tiles
                // are cut from that area.
                imagesource.Width = bgBitmap.PixelWidth;
                imagesource.Height = bgBitmap.PixelHeight;
                // The background is drawn only here, once; later calls paint over what earlier
                // calls left.
                _wbEffect.Render(imagebg, null);
                _wbEffect.Invalidate();
            }
            // Tiles are cut once, from the first call's effect image; later effect bitmaps only
            // supply the tile size.
            if (WBitmapList.Count == 0)
            {
                getSixBitmap(EffectBitmap);
            }
            getCurrentEffect(EffectBitmap);
            return _wbEffect;
        }
        private void getSixBitmap(WriteableBitmap EffectBitmap) 
        {
            // Integer division: a 640x480 image gives 213x240 tiles, so the grid spans columns 0
            // to 638 and any remainder columns or rows keep the background.
            int iTileWidth = EffectBitmap.PixelWidth / 3;
            int iTileHeight = EffectBitmap.PixelHeight / 2;

            WriteableBitmap wb1 = new WriteableBitmap(iTileWidth, iTileHeight);
            // One transform is reused for all six renders, so each block sets both X and Y before
            // rendering.
            TranslateTransform translateTransform = new TranslateTransform();
            translateTransform.X = 0;
            translateTransform.Y = 0;
            wb1.Render(imagesource, translateTransform);
            wb1.Invalidate();
            WBitmapList.Add(wb1);

            WriteableBitmap wb2 = new WriteableBitmap(iTileWidth, iTileHeight);
            // A negative offset moves the source left so the wanted region lands at the tile's
            // origin; with 200-pixel tiles, X = -200 copies source columns 200 to 399 into this
            // tile.
            translateTransform.X = -iTileWidth;
            translateTransform.Y = 0;
            wb2.Render(imagesource, translateTransform);
            wb2.Invalidate();
            WBitmapList.Add(wb2);

            WriteableBitmap wb3 = new WriteableBitmap(iTileWidth, iTileHeight);
            translateTransform.X = -iTileWidth*2;
            translateTransform.Y = 0;
            wb3.Render(imagesource, translateTransform);
            wb3.Invalidate();
            WBitmapList.Add(wb3);


            WriteableBitmap wb4 = new WriteableBitmap(iTileWidth, iTileHeight);
            translateTransform.X = 0;
            // Bottom-row tiles shift the source up by one tile height as well.
            translateTransform.Y = -iTileHeight;
            wb4.Render(imagesource, translateTransform);
            wb4.Invalidate();
            WBitmapList.Add(wb4);

            WriteableBitmap wb5 = new WriteableBitmap(iTileWidth, iTileHeight);
            translateTransform.X = -iTileWidth;
            translateTransform.Y = -iTileHeight;
            wb5.Render(imagesource, translateTransform);
            wb5.Invalidate();
            WBitmapList.Add(wb5);

            WriteableBitmap wb6 = new WriteableBitmap(iTileWidth, iTileHeight);
            translateTransform.X = -iTileWidth * 2;
            translateTransform.Y = -iTileHeight;
            wb6.Render(imagesource, translateTransform);
            wb6.Invalidate();
            WBitmapList.Add(wb6);
        }
        /// <summary>
        /// Pastes the tile chosen by the current step, placed with a positive offset equal to its
        /// grid cell. Steps 0 to 5 visit tiles 0, 5, 2, 3, 1, 4, that is top-left, bottom-right,
        /// top-right, bottom-left, top-middle, bottom-middle, so the corners fill in alternately
        /// before the middle column.
        /// </summary>
        private void getCurrentEffect(WriteableBitmap EffectBitmap)
        {
            int iTileWidth = EffectBitmap.PixelWidth / 3;
            int iTileHeight = EffectBitmap.PixelHeight / 2;
            if (_iStep == 0)
            {
                image.Source = WBitmapList[0];
                // The Image takes the tile's pixel size so the tile renders at its own size into
                // the output.
                image.Width =WBitmapList[0].PixelWidth;
                image.Height = WBitmapList[0].PixelHeight;
                TranslateTransform translateTransform = new TranslateTransform();
                translateTransform.X = 0;
                translateTransform.Y = 0;
                _wbEffect.Render(image, translateTransform);
                _wbEffect.Invalidate();
            }
            else if(_iStep==4)
            {
                image.Source = WBitmapList[1];
                image.Width = WBitmapList[1].PixelWidth;
                image.Height = WBitmapList[1].PixelHeight;
                TranslateTransform translateTransform = new TranslateTransform();
                translateTransform.X = iTileWidth;
                translateTransform.Y = 0;
                _wbEffect.Render(image, translateTransform);
                _wbEffect.Invalidate();
            }
            else if(_iStep==2)
            {
                image.Source = WBitmapList[2];
                image.Width = WBitmapList[2].PixelWidth;
                image.Height = WBitmapList[2].PixelHeight;
                TranslateTransform translateTransform = new TranslateTransform();
                translateTransform.X = iTileWidth *2;
                translateTransform.Y = 0;
                _wbEffect.Render(image, translateTransform);
                _wbEffect.Invalidate();
            }
            else if(_iStep==3)
            {
                image.Source = WBitmapList[3];
                image.Width = WBitmapList[3].PixelWidth;
                image.Height = WBitmapList[3].PixelHeight;
                TranslateTransform translateTransform = new TranslateTransform();
                translateTransform.X =0 ;
                translateTransform.Y = iTileHeight;
                _wbEffect.Render(image, translateTransform);
                _wbEffect.Invalidate();
            }
            else if(_iStep==5)
            {
                image.Source = WBitmapList[4];
                image.Width = WBitmapList[4].PixelWidth;
                image.Height = WBitmapList[4].PixelHeight;
                TranslateTransform translateTransform = new TranslateTransform();
                translateTransform.X = iTileWidth;
                translateTransform.Y = iTileHeight;
                _wbEffect.Render(image, translateTransform);
                _wbEffect.Invalidate();
            }
            else if(_iStep==1)
            {
                image.Source = WBitmapList[5];
                image.Width = WBitmapList[5].PixelWidth;
                image.Height = WBitmapList[5].PixelHeight;
                TranslateTransform translateTransform = new TranslateTransform();
                translateTransform.X = iTileWidth *2;
                translateTransform.Y = iTileHeight;
                _wbEffect.Render(image, translateTransform);
                _wbEffect.Invalidate();
            }
            // The counter keeps growing; from step 6 on no branch matches and the bitmap is
            // returned unchanged.
            _iStep++;


        }
    }
}
