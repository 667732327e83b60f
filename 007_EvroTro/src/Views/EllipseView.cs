/*
 * Draws a filled ellipse: setting Fill invalidates the surface, and each repaint clears the
 * canvas, then fills an oval spanning the whole pixel area.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace EvroTro.Views
{
    public class EllipseView : SKCanvasView
    {
        public static readonly BindableProperty FillProperty =
            BindableProperty.Create (
                c.pa(881958746),
                typeof(Color),
                typeof(EllipseView),
                Color.Black,
                propertyChanged: (b, o, n) => ((EllipseView)b).InvalidateSurface());

        public Color Fill {
            get { return (Color)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs args) {
            base.OnPaintSurface(args);

            var info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            canvas.Clear();

            var fillPaint = new SKPaint {
                Color = Fill.ToSKColor(),
                Style = SKPaintStyle.Fill
            };

            // The oval fits the surface, so a square view gives a circle.
            canvas.DrawOval (info.Rect, fillPaint);
        }
    }
}
