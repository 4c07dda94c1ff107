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
            BitmapImage _currenBitmap = new BitmapImage();
            _currenBitmap.SetSource(source.Stream);

            _wbCurrentBitmap = new WriteableBitmap(_currenBitmap);
            _wbCurrentBitmap.Invalidate();

            source.Stream.Dispose();
            source.Stream.Close();

            return _wbCurrentBitmap;
        }
    }
}
