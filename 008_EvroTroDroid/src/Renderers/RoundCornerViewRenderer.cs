/*
 * Converts native touches on a RoundCornerView into the element's touch callbacks. Each event's
 * pointer positions are scaled from device pixels to Forms units. The list is then passed to
 * TouchesBegan, TouchesMoved, TouchesEnded or TouchesCancelled according to the action. The
 * callback's return value tells Android whether the event was consumed.
 */
using Android.Views;
using EvroTro.Views;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(RoundCornerView), typeof(EvroTro.Droid.Renderers.RoundCornerViewRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class RoundCornerViewRenderer : SkiaSharp.Views.Forms.SKCanvasViewRenderer
    {
        /// <summary>
        /// Hides the base Element with one typed as RoundCornerView, so the touch methods can be
        /// called directly.
        /// </summary>
        public RoundCornerView Element
        {
            get
            {
                return (RoundCornerView)base.Element;
            }
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Forms width divided by native width gives units per pixel. For an element 360 units
            // wide drawn 1080 pixels wide, a pointer at x 540 becomes 180.
            var resolution = Element.Width / Width;

            var points = new List<Point>();

            // Every pointer in the event is included, so multi-touch gestures reach the element as
            // several points.
            for (var i = 0; i < e.PointerCount; i++)
            {
                var pointerCoords = new MotionEvent.PointerCoords();
                e.GetPointerCoords(i, pointerCoords);
                points.Add(
                    new Point
                {
                    X = pointerCoords.X * resolution,
                    Y = pointerCoords.Y * resolution
                });
            }

            var result = false;
            // Any other action leaves result false, so the event is not consumed.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    if (Element != null)
                    {
                        result = Element.TouchesBegan(points);
                    }
                    break;
                case MotionEventActions.Move:
                    if (Element != null)
                    {
                        result = Element.TouchesMoved(points);
                    }
                    break;
                case MotionEventActions.Up:
                    if (Element != null)
                    {
                        result = Element.TouchesEnded(points);
                    }
                    break;
                case MotionEventActions.Cancel:
                    if (Element != null)
                    {
                        result = Element.TouchesCancelled(points);
                    }
                    break;
            }

            return result;
        }
    }
}
