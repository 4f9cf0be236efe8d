using SkiaSharp;
using Xamarin.Forms;

namespace shared
{
    public static class Native
    {
        /// <summary>
        /// The pixel size of the image in fileName; empty when the file cannot be read as an image.
        /// </summary>
        public static Size GetImageSize(string fileName)
        {
            var info = SKBitmap.DecodeBounds(fileName);
            return new Size(info.Width, info.Height);
        }
    }
}
