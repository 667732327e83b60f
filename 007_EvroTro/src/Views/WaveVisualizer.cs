/*
 * Draws a time-against-frequency plot on a SkiaSharp canvas: rounded background rectangles, a red
 * polyline of points ending in a circle marker, and labelled axes. Two bindable sources feed it;
 * when either is replaced or raises a collection change, its handler rebuilds a filtered array
 * that painting reads. A point change also slides _TimeRange to a 10-second window ending 3
 * seconds past the latest point, while rectangles are filtered against whatever window is current
 * when their own source changes. Start keeps requesting repaints until Stop clears the running
 * flag, and _Points is swapped and read under _loc.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Services.LoessInterpolator;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace EvroTro.Views
{
    public class WaveVisualizer : SKCanvasView
    {
        public WaveVisualizer()
        {
            // The axes use this 0–10 second window until point data arrives.
            _TimeRange = new Range<TimeSpan>
            {
                From = TimeSpan.FromSeconds(0),
                To = TimeSpan.FromSeconds(10)
            };

            // Nothing else in this class reassigns the frequency range, so the Y axis always spans
            // 0–100.
            _FrequencyRange = new Range<int>
            {
                From = 0,
                To = 100
            };
        }

        private WavePoint[] _Points;
        private WaveRectangle[] _Rectangles;
        private Range<TimeSpan> _TimeRange;
        private Range<int> _FrequencyRange;

        private readonly SKPaint _TextPaint = new SKPaint
        {
            Color = SKColors.Black,
            IsAntialias = true,
            TextSize = 14
        };

        private readonly SKPaint _LinePaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Black,
            StrokeWidth = 1
        };

        private readonly SKPaint _AxisPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Black,
            StrokeWidth = 2
        };

        private readonly SKPaint _BackgroundPaint = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            Color = SKColors.LightGray,
            IsAntialias = true,
            StrokeWidth = 4,
            StrokeJoin = SKStrokeJoin.Round,
            StrokeCap = SKStrokeCap.Round
        };

        private readonly SKPaint _SelectedPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Gray,
            IsAntialias = true,
            StrokeWidth = 4,
            StrokeJoin = SKStrokeJoin.Round,
            StrokeCap = SKStrokeCap.Round
        };

        private readonly SKPaint _ProgressPaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Red,
            IsAntialias = true,
            StrokeWidth = 4,
            StrokeJoin = SKStrokeJoin.Round,
            StrokeCap = SKStrokeCap.Round
        };

        private readonly SKPaint _ProgressCircleFillPaint = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            Color = SKColors.White
        };

        private readonly SKPaint _ProgressCircleStrokePaint = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Red,
            IsAntialias = true,
            StrokeWidth = 4,
            StrokeJoin = SKStrokeJoin.Round,
            StrokeCap = SKStrokeCap.Round
        };

        /// <summary>
        /// Left 32, top 8, right 8, bottom 24; the plot area sits a further 40 pixels right to
        /// leave room for the Y labels.
        /// </summary>
        private Thickness _Padding = new Thickness(32, 8, 8, 24);
        /// <summary>
        /// Re-entrancy guard: DrawData returns at once while this is set.
        /// </summary>
        private bool _DrawingInProgress;

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs args)
        {
            base.OnPaintSurface(args);
            var info = args.Info;
            var surface = args.Surface;
            var canvas = surface.Canvas;

            // Data is drawn before the axes so axis lines and labels end up on top.
            canvas.Clear();
            DrawData(canvas, info);
            DrawAxes(canvas, info);
        }

        private void DrawData(SKCanvas canvas, SKImageInfo info)
        {
            if (_DrawingInProgress)
            {
                return;
            }

            _DrawingInProgress = true;

            // For a 400×200 surface this gives left 72, top 8, width 320 and height 160, so the
            // plot bottom is at y 168.
            var drawPad = SKRect.Create((float) _Padding.Left + 40,
                (float) _Padding.Top,
                (float) (info.Width - _Padding.HorizontalThickness - 40),
                (float) (info.Height - _Padding.VerticalThickness) - 8);

            canvas.Save();
            // Clipping keeps shapes that extend past the window out of the axis margins, and the
            // following Clear wipes only this region.
            canvas.ClipRect(drawPad, SKClipOperation.Intersect, false);
            canvas.Clear();

            if (_Rectangles?.Length > 0)
            {
                // Pixels per second and per frequency unit; with the 320×160 example and default
                // ranges that is 32 px/s and 1.6 px/unit.
                var sxs = drawPad.Width / (_TimeRange.To - _TimeRange.From).TotalSeconds;
                var sys = drawPad.Height / (_FrequencyRange.To - _FrequencyRange.From);

                for (int i = 0; i < _Rectangles.Length; i++)
                {
                    var wr = _Rectangles[i];

                    var width = (float) ((wr.Time.To - wr.Time.From).TotalSeconds * sxs);
                    var height = (wr.Frequence.To - wr.Frequence.From) * sys;

                    var x = (float) (drawPad.Left + (wr.Time.From - _TimeRange.From).TotalSeconds * sxs);
                    // Frequency grows upward, so y is measured from the bottom and the height is
                    // subtracted to get the top edge; a 20–30 rectangle gives height 16 and y =
                    // 168 − 32 − 16 = 120.
                    var y = drawPad.Bottom - (wr.Frequence.From - _FrequencyRange.From) * sys - height;

                    var rect = SKRect.Create(x, y, width, height);

                    // Filled first, then outlined with the same rounded rectangle.
                    canvas.DrawRoundRect(rect, 3, 3, _BackgroundPaint);
                    canvas.DrawRoundRect(rect, 3, 3, _SelectedPaint);
                }
            }

            // Same lock CollectionChanged holds while replacing _Points, so the array cannot be
            // swapped mid-loop.
            lock (_loc)
            {
                if (_Points?.Length > 0)
                {
                    var sx = drawPad.Width / (_TimeRange.To - _TimeRange.From).TotalSeconds;
                    var sy = drawPad.Height / (_FrequencyRange.To - _FrequencyRange.From);

                    SKPoint? last = null;

                    for (var i = 0; i < _Points.Length; i++)
                    {
                        var point = _Points[i];

                        // Points below 10 break the line: clearing last makes the next valid point
                        // start a new segment.
                        if (point.Frequency < 10)
                        {
                            last = null;
                            continue;
                        }

                        // A point at 5 s in a 0–10 s window lands at x = 72 + 5 × 32 = 232.
                        var x = (float) (drawPad.Left + (point.Time - _TimeRange.From).TotalSeconds * sx);
                        var y = drawPad.Bottom - (point.Frequency - _FrequencyRange.From) * sy;
                        var current = new SKPoint(x, y);

                        // The first point of a segment is only remembered; lines start from the
                        // second.
                        if (last == null)
                        {
                            last = current;
                            continue;
                        }

                        canvas.DrawLine(last.Value.X, last.Value.Y, current.X, current.Y, _ProgressPaint);

                        last = current;
                    }

                    // Marks the final point of the last segment; if the trailing points are all
                    // below 10, last is null and no circle is drawn.
                    if (last != null)
                    {
                        canvas.DrawCircle(last.Value.X, last.Value.Y, 6, _ProgressCircleFillPaint);
                        canvas.DrawCircle(last.Value.X, last.Value.Y, 6, _ProgressCircleStrokePaint);
                    }
                }
            }

            // Removes the clip so the axes can draw into the margins.
            canvas.Restore();
            _DrawingInProgress = false;
        }

        private void DrawAxes(SKCanvas canvas, SKImageInfo info)
        {
            DrawXAxis(canvas, info);
            DrawYAxis(canvas, info);
        }

        private void DrawXAxis(SKCanvas canvas, SKImageInfo info)
        {
            const int height = 8, thickSize = 4;
            // An 8-pixel strip above the bottom padding; for height 200 its top is 200 − 24 − 8 =
            // 168, the same as the plot's bottom edge.
            var axis = SKRect.Create((float) _Padding.Left + 40,
                (float) (info.Height - _Padding.Bottom - height),
                (float) (info.Width - _Padding.HorizontalThickness - 40),
                (float) height);

            canvas.DrawLine(axis.Left, axis.Top, axis.Right, axis.Top, _AxisPaint);

            var interval = _TimeRange.To - _TimeRange.From;
            // Ticks every 2 seconds: a 10-second window gives 5 ticks spaced 320 / 5 = 64 px,
            // labelled at 0, 2, 4, 6 and 8 s with none at the window end.
            var seconds = interval.TotalSeconds / 2d;
            var size = axis.Width / seconds;

            SKRect rect = new SKRect();

            for (var i = 0; i < seconds; i++)
            {
                var x = (int) (axis.Left + (i * size));

                canvas.DrawLine(x, axis.Top, x, axis.Top + thickSize, _LinePaint);
                var time = _TimeRange.From.Add(TimeSpan.FromSeconds(i * 2));
                var text = time.ToString(@"mm\:ss");
                _TextPaint.MeasureText(text, ref rect);
                // The label is centred on its tick using the measured width and placed below the
                // tick mark.
                canvas.DrawText(text, x - rect.Width / 2, axis.Top + thickSize + rect.Height + 4, _TextPaint);
            }
        }

        private void DrawYAxis(SKCanvas canvas, SKImageInfo info)
        {
            const int width = 40, thickSize = 4;
            // A 40-pixel column between the left padding and the plot, with the same height as the
            // plot area.
            var axis = SKRect.Create((float) _Padding.Left,
                (float) _Padding.Top,
                width,
                (float) (info.Height - _Padding.VerticalThickness - 8));

            canvas.DrawLine(axis.Right, axis.Top, axis.Right, axis.Bottom, _LinePaint);

            var height = axis.Height;
            // One segment per 5 units: 100 / 5 = 20 segments of 160 / 20 = 8 px, and the loop
            // labels 5 through 95, skipping both ends.
            var segments = (_FrequencyRange.To - _FrequencyRange.From) / 5;
            var segmentSize = height / segments;
            SKRect rect = new SKRect();

            for (var i = 1; i <= segments - 1; i++)
            {
                var y = (int) (axis.Bottom - i * segmentSize);
                canvas.DrawLine((float) (axis.Right - thickSize), y, axis.Right, y, _LinePaint);
                var number = _FrequencyRange.From + i * 5;
                var text = number.ToString();
                _TextPaint.MeasureText(text, ref rect);
                // Right-aligned just left of the tick and vertically centred on it.
                canvas.DrawText(text, axis.Right - thickSize - rect.Width - 4, y + rect.Height / 2f, _TextPaint);
            }
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Removals leave the current points and window unchanged.
            if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                return;
            }

            lock (_loc)
            {
                // Cleared first so a null or empty source leaves nothing to draw.
                _Points = null;
            }

            if (PointsSource?.Any() == true)
            {
                // The window ends 3 s past the latest point: a latest time of 20 s gives 13–23 s.
                var interval = PointsSource.Max(a => a.Time).Add(TimeSpan.FromSeconds(3));

                var from = interval.Subtract(TimeSpan.FromSeconds(10));
                var to = interval;

                // For early data, say a latest time of 4 s (end 7 s), the window is pinned to 0–10
                // s so it never starts below zero.
                if (interval.TotalSeconds < 10)
                {
                    from = TimeSpan.Zero;
                    to = TimeSpan.FromSeconds(10);
                }

                _TimeRange = new Range<TimeSpan>
                {
                    From = from,
                    To = to
                };

                lock (_loc)
                {
                    // Filtered against the window just set, since PointInRange reads _TimeRange.
                    _Points = PointsSource.Where(PointInRange)
                        .ToArray();
                }
            }
        }

        private void RectangeCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Unlike the point handler, a Remove here leaves no rectangles drawn until the next
            // non-remove change.
            _Rectangles = null;

            if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                return;
            }

            // Keeps rectangles overlapping the window at this moment; they are not refiltered when
            // a later point change slides the window.
            _Rectangles = RectanglesSource?.Where(wr => wr.Time.To >= _TimeRange.From && wr.Time.From <= _TimeRange.To)
                .ToArray();
        }

        public static readonly BindableProperty RectanglesSourceProperty = BindableProperty.Create(nameof(RectanglesSource),
            typeof(IEnumerable<WaveRectangle>),
            typeof(WaveVisualizer),
            propertyChanged: RectangleCollectionChangedDelegate);

        public IEnumerable<WaveRectangle> RectanglesSource
        {
            get => (IEnumerable<WaveRectangle>) GetValue(RectanglesSourceProperty);
            set => SetValue(RectanglesSourceProperty, value);
        }

        /// <summary>
        /// Moves the collection subscription from the old source to the new one, then rebuilds
        /// through a synthetic Reset, which is not a Remove, so filtering runs.
        /// </summary>
        static void RectangleCollectionChangedDelegate(BindableObject obj, object oldValue, object newValue)
        {
            var view = (WaveVisualizer) obj;

            if (oldValue is INotifyCollectionChanged notifyOld)
            {
                notifyOld.CollectionChanged -= view.RectangeCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged notifyNew)
            {
                notifyNew.CollectionChanged += view.RectangeCollectionChanged;
            }

            view.RectangeCollectionChanged(newValue, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public static readonly BindableProperty PointsSourceProperty = BindableProperty.Create(nameof(PointsSource),
            typeof(IEnumerable<WavePoint>),
            typeof(WaveVisualizer),
            propertyChanged: CollectionChangedDelegate);

        public IEnumerable<WavePoint> PointsSource
        {
            get => (IEnumerable<WavePoint>) GetValue(PointsSourceProperty);
            set => SetValue(PointsSourceProperty, value);
        }

        /// <summary>
        /// Same pattern for points: unsubscribe old, subscribe new, then rebuild the window and
        /// array through a synthetic Reset.
        /// </summary>
        static void CollectionChangedDelegate(BindableObject obj, object oldValue, object newValue)
        {
            var view = (WaveVisualizer) obj;

            if (oldValue is INotifyCollectionChanged notifyOld)
            {
                notifyOld.CollectionChanged -= view.CollectionChanged;
            }

            if (newValue is INotifyCollectionChanged notifyNew)
            {
                notifyNew.CollectionChanged += view.CollectionChanged;
            }

            view.CollectionChanged(newValue, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Guards _Points between the change handler and painting.
        /// </summary>
        private readonly object _loc = new object();
        private bool _IsRunning;

        /// <summary>
        /// Each pass requests a repaint and then yields so other queued work can run; the loop
        /// continues until Stop clears the flag.
        /// </summary>
        public async void Start()
        {
            SetIsRunning(true);
            while (IsRunning)
            {
                InvalidateSurface();
                await Task.Yield();
            }
        }

        private void SetIsRunning(bool value)
        {
            _IsRunning = value;
        }

        public bool IsRunning => _IsRunning;

        public void Stop()
        {
            SetIsRunning(false);
        }

        private bool PointInRange(WavePoint point)
        {
            // Inclusive at both ends of the current window.
            if (point.Time >= _TimeRange.From && point.Time <= _TimeRange.To)
            {
                return true;
            }

            return false;
        }
    }
}
