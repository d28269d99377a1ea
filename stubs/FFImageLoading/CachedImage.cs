// Stand-in for FFImageLoading's cached images: plain Xamarin.Forms images (decoding and caching
// are the renderer's work, and no renderer runs here); the loading options are kept as set.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool BitmapOptimizations { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public double DownsampleHeight { get; set; }
        public double DownsampleWidth { get; set; }
        public ImageSource LoadingPlaceholder { get; set; }
    }
}

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
