/*
 * Paints a rounded rectangle with SkiaSharp, filling it with the view's BackgroundColor and
 * stroking a border in BorderColor with the same CornerRadius. Each of the three bindable
 * properties has a change callback that calls InvalidateSurface, so any new value is applied by
 * the next OnPaintSurface pass. The touch methods are virtual no-ops that return false and are
 * meant to be overridden by subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EvroTro.Shared.Models;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace EvroTro.Views
{
    public class RoundCornerView : SkiaSharp.Views.Forms.SKCanvasView
    {
        /// <summary>
        /// The default 0.0 is handed to SKPaint unchanged, and Skia draws a stroke of width 0 as a
        /// hairline.
        /// </summary>
        public static BindableProperty BorderWidthProperty = BindableProperty.Create(
            nameof(BorderWidth), typeof(double), typeof(RoundCornerView), 0.0, BindingMode.OneWay, null, (e, x, y) =>
            {
                ((RoundCornerView)e).InvalidateSurface();
            });

        /// <summary>
        /// The default Transparent means no border is drawn, because OnPaintSurface skips the
        /// stroke pass for that exact color.
        /// </summary>
        public static BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(RoundCornerView), Color.Transparent, BindingMode.OneWay, null, (e, x, y) =>
            {
                ((RoundCornerView)e).InvalidateSurface();
            });

        /// <summary>
        /// The radius is in canvas pixels and is used for both the x and y radius; the default is
        /// 4.
        /// </summary>
        public static BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadius), typeof(int), typeof(RoundCornerView), 4, BindingMode.OneWay, null, (e, x, y) =>
            {
                ((RoundCornerView)e).InvalidateSurface();
            });

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        protected override void OnPaintSurface(SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs args)
        {
            base.OnPaintSurface(args);
            var info = args.Info;
            var canvas = args.Surface.Canvas;
            // Clearing first keeps the corners outside the rounded shape from showing pixels left
            // over from an earlier frame.
            canvas.Clear();
            float cornerRadius = CornerRadius;

            canvas.Save();
            var paint = new SkiaSharp.SKPaint();
            paint.IsAntialias = true;

            float border = (float)BorderWidth;
            // Only the stroke pass uses this width; the fill pass ignores it.
            paint.StrokeWidth = border;
            //Fill
            if (BackgroundColor != Color.Transparent)
            {
                paint.Style = SkiaSharp.SKPaintStyle.Fill;
                paint.Color = BackgroundColor.ToSKColor();
                // The fill covers the whole surface in pixels (info.Width by info.Height), so only
                // the corners stay transparent.
                canvas.DrawRoundRect(new SkiaSharp.SKRect(0, 0, info.Width, info.Height), cornerRadius, cornerRadius, paint);
            }
            if (BorderColor != Color.Transparent)
            {
                //Border
                paint.Style = SkiaSharp.SKPaintStyle.Stroke;
                paint.Color = BorderColor.ToSKColor();
                // The stroke is centered on the surface edge, so half of it falls outside the
                // surface; for example, a border of 4 shows about 2 pixels along the straight
                // sides.
                canvas.DrawRoundRect(new SkiaSharp.SKRect(0, 0, info.Width, info.Height), cornerRadius, cornerRadius, paint);
            }

            paint.Dispose();
            canvas.Restore();


            var c = new SkiaSharp.SKPath();
            c.AddRoundRect(new SkiaSharp.SKRect(0 + border / 2, 0 + border / 2, (float)(Width - border / 2), (float)(Height - border / 2)), cornerRadius, cornerRadius, SkiaSharp.SKPathDirection.Clockwise);
            canvas.Save();
            canvas.ClipPath(c, SkiaSharp.SKClipOperation.Intersect, false);
            canvas.Restore();
            c.Dispose();
        }

        /// <summary>
        /// Each touch hook returns false; subclasses override whichever ones they need.
        /// </summary>
        public virtual bool TouchesBegan(IEnumerable<Point> points)
        {
            return false;
        }
        public virtual bool TouchesMoved(IEnumerable<Point> points)
        {
            return false;
        }
        public virtual bool TouchesCancelled(IEnumerable<Point> points)
        {
            return false;
        }
        public virtual bool TouchesEnded(IEnumerable<Point> points)
        {
            return false;
        }
    }
}
