/*
 * A plain holder that pairs a picture's source stream and file name with its decoded
 * WriteableBitmap. The properties only store and return references, with no copying or validation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Imaging;
using System.IO;


namespace GIFSlideshow
{
    public class SourceImage
    {
        
        private System.IO.Stream _src;
        public System.IO.Stream Src
        {
            get { return _src; }
            set { _src = value; }
        }

        private string _filename;
        public string Filename {
            get { return _filename; }
            set { _filename = value; }
        }

        /// <summary>
        /// 为了看图方便bitmap放在这里了
        /// </summary>
        private WriteableBitmap _wb;
        public WriteableBitmap Wb
        {
            get { return _wb; }
            set { _wb = value; }
        }
    }
}
