// Stand-in for SkiaSharp.Views.Forms, written on SkiaSharp 3: a canvas view that paints into a real
// SKSurface of its size when invalidated, its paint event arguments, and the Forms-to-Skia colour
// conversion; written from EvroTro's call sites only. The Android renderer is not here.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    /// <summary>
    /// A view drawn with SkiaSharp. InvalidateSurface paints at once into a new raster surface of the view's
    /// size (one pixel per device-independent unit, at least 1x1), valid until the paint call returns. The
    /// headless host lays no page out, so a view it never sized paints at its requested size, else at the
    /// screen's, as a view filling its page would on the device.
    /// </summary>
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public void InvalidateSurface()
        {
            var screen = Device.Info.ScaledScreenSize;
            var info = new SKImageInfo(ToPixels(Width, WidthRequest, screen.Width), ToPixels(Height, HeightRequest, screen.Height), SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using (var surface = SKSurface.Create(info))
            {
                if (surface == null)
                {
                    throw new InvalidOperationException($"Could not create a {info.Width}x{info.Height} surface.");
                }

                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        private static int ToPixels(double size, double requested, double screen)
        {
            size = size >= 0 ? size : requested >= 0 ? requested : screen;
            return double.IsNaN(size) || size < 1 ? 1 : (int)Math.Ceiling(size);
        }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));
        }

        private static byte ToByte(double component)
        {
            return (byte)Math.Round(Math.Clamp(component, 0, 1) * 255);
        }
    }
}
