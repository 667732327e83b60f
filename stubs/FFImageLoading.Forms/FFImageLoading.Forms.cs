// Stand-in for FFImageLoading (Xamarin.FFImageLoading.Forms): the cached image view, its image source
// converter with an in-memory cache of sources, and the Android renderer's Init, written from EvroTro's
// call sites and XAML only.
using System;
using System.Collections.Concurrent;
using Xamarin.Forms;

namespace FFImageLoading
{
    /// <summary>Holds the memory cache of image sources; InvalidateMemoryCache empties it.</summary>
    public class ImageService
    {
        private readonly ConcurrentDictionary<string, ImageSource> memoryCache = new ConcurrentDictionary<string, ImageSource>(StringComparer.Ordinal);

        public static ImageService Instance { get; } = new ImageService();

        public void InvalidateMemoryCache()
        {
            memoryCache.Clear();
        }

        internal ImageSource GetOrLoad(string key, Func<string, ImageSource> load)
        {
            return memoryCache.GetOrAdd(key, load);
        }
    }
}

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image view: Source, Aspect, gestures and animations are those of Xamarin.Forms.Image.
    /// </summary>
    public class CachedImage : Image
    {
    }

    /// <summary>
    /// Turns a string into an image source: an absolute http(s) address becomes a UriImageSource, anything
    /// else a FileImageSource; equal strings share one cached source until the memory cache is invalidated.
    /// </summary>
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            return ImageService.Instance.GetOrLoad(value.Trim(), text =>
                Uri.TryCreate(text, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                    ? ImageSource.FromUri(uri)
                    : ImageSource.FromFile(text));
        }
    }
}

namespace FFImageLoading.Forms.Platform
{
    /// <summary>The Android renderer's set-up call; headless Forms has no native renderers to register.</summary>
    public class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
