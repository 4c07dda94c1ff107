// Stand-in for ViscomsoftImageExt's JPEG encoder, which no registry serves: the Base64 text of a
// JPEG of a WriteableBitmap's pixels, made with ImageSharp (transparent parts come out black).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace ViscomsoftImageExt.IO.Jpeg
{
    public class JpegEncoder
    {
        public string EncodeToString(WriteableBitmap bitmap)
        {
            using (Image<Bgra32> image = Image.LoadPixelData<Bgra32>(MemoryMarshal.AsBytes(bitmap.Pixels.AsSpan()), bitmap.PixelWidth, bitmap.PixelHeight))
            using (MemoryStream stream = new MemoryStream())
            {
                image.SaveAsJpeg(stream);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
