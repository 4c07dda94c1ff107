/*
 * Loads an application resource by relative or absolute URI, decodes it into a BitmapImage and
 * returns a WriteableBitmap copy, closing the resource stream after the copy.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System;

namespace GIFSlideshow
{
    public class ResourceBitmap
    {
        WriteableBitmap _wbCurrentBitmap;

        public WriteableBitmap getResourceBitmap(string strFilePath)
        {
            StreamResourceInfo source = Application.GetResourceStream(new Uri(strFilePath, UriKind.RelativeOrAbsolute));
            BitmapImage _currentBitmap = new BitmapImage();
            _currentBitmap.SetSource(source.Stream);

            // Each call overwrites the stored field with the newest bitmap.
            _wbCurrentBitmap = new WriteableBitmap(_currentBitmap);
            _wbCurrentBitmap.Invalidate();

            source.Stream.Dispose();
            source.Stream.Close();

            return _wbCurrentBitmap;
        }
    }
}
