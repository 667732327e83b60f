/*
 * Draws a circular arc gauge on a SkiaSharp canvas. Setting ProgressValue invalidates the surface,
 * and the resulting paint pass stores its event args in _e before calling drawGaugeAsync, which
 * reads the canvas and its size from them. drawGaugeAsync therefore relies on a paint pass having
 * stored _e first. It draws a light gray track and then a purple arc over it, whose sweep is
 * ProgressValue.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using EvroTro.Helpers;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using static System.Diagnostics.Debug;

namespace EvroTro.Views
{
    public class ProgressRingView : SKCanvasView
    {
        private ProgressUtils progressUtils = new ProgressUtils();
        /// <summary>
        /// Event args of the latest paint pass; drawGaugeAsync takes its canvas and pixel size from
        /// here.
        /// </summary>
        private SKPaintSurfaceEventArgs _e;

        public ProgressRingView()
        {}

        public static readonly BindableProperty ProgressValueProperty =
            BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(ProgressRingView), default(double), propertyChanged:OnProgressValueChanged);

        /// <summary>
        /// Casts the owner and invalidates its surface, so OnPaintSurface redraws the gauge with
        /// the new value.
        /// </summary>
        private static void OnProgressValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                var angleGauge = (ProgressRingView)bindable;
                angleGauge.InvalidateSurface();
            }
        }

        /// <summary>
        /// Sweep of the purple arc in degrees, measured from the track start, not a percentage; for
        /// example, 130 fills half of the 260-degree track.
        /// </summary>
        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        protected override async void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            _e = e;
            await drawGaugeAsync();
            base.OnPaintSurface(e);
        }

        public async Task drawGaugeAsync()
        {
            int padding = 150, ringRadius = 500, strokeWidth = 25;
            // Skia measures angles in degrees clockwise from the positive x-axis, so -220 starts
            // at the lower left and a 260-degree sweep ends at 40 degrees, lower right, leaving a
            // gap at the bottom.
            float arcStart = -220, arcSweep = 260;

            try
            {
		        var imgInfo = _e.Info;
		        var canvas = _e.Surface.Canvas;

                // The canvas size is passed in before any scaled value is read, because padding,
                // radius and stroke width are all converted through progressUtils.
                progressUtils.setDevice(imgInfo.Height, imgInfo.Width);

		        canvas.Clear();

                float factoredHeight = progressUtils.getFactoredHeight(padding);

                var centerX = imgInfo.Width / 2;
                float radius = progressUtils.getFactoredHeight(ringRadius);
                // The circle's center sits one radius below the top, and the whole box then moves
                // down by the scaled padding; for example, radius 300 and padding 90 give a box
                // from y 90 to 690, centered on half the canvas width.
                var centerY = radius;
                int left = (int)(centerX - radius);
                int top = (int)(centerY - radius + factoredHeight);
                int right = (int)(centerX + radius);
                int bottom = (int)(centerY + radius + factoredHeight);

                SKPaint gray = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = Xamarin.Forms.Color.FromHex("#F1F1F1").ToSKColor(),
                    StrokeWidth = progressUtils.getFactoredWidth(strokeWidth),
                    StrokeCap = SKStrokeCap.Round
                };
                SKPaint purple = new SKPaint()
                {
                    Style = SKPaintStyle.Stroke,
                    Color = Xamarin.Forms.Color.FromHex("#4747A1").ToSKColor(),
                    StrokeWidth = progressUtils.getFactoredWidth(strokeWidth),
                    StrokeCap = SKStrokeCap.Round
                };
                
	
		        var rectF = new SKRect(left, top, right, bottom);
                
		        SKPath grayPath = new SKPath();
                grayPath.AddArc(rectF, arcStart, arcSweep);
                canvas.DrawPath(grayPath, gray);
                
		        SKPath reachPath = new SKPath();
				// Drawn after the gray track so that the purple progress arc paints over it.
				reachPath.AddArc(rectF, arcStart, (float)ProgressValue);
				canvas.DrawPath(reachPath, purple);
                
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
