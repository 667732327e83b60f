/*
 * Detects swipes in four directions on a GesturesContentView and forwards them to the element's
 * OnSwipe methods. Touch events reach the GestureDetector through OnTouchEvent and GenericMotion.
 * The detector calls the nested listener's OnFling, which classifies the fling and raises one
 * swipe event, and the renderer's handlers pass it on to the current Element. The renderer
 * subscribes when it gets its first element and unsubscribes when the element is removed.
 */
using System;
using Android.Views;
using EvroTro.Droid.Renderers;
using EvroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GesturesContentView), typeof(GesturesContentViewRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class GesturesContentViewRenderer : VisualElementRenderer<GesturesContentView>
    {
        readonly GestureDetector _detector;
        readonly CustomGestureListener _listener;

        public GesturesContentViewRenderer()
        {
            _listener = new CustomGestureListener();
            // The detector and listener live as long as the renderer, so the listener
            // subscriptions added on attach must be removed on detach.
            _detector = new GestureDetector(_listener);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<GesturesContentView> e)
        {
            base.OnElementChanged(e);

            // A null NewElement means the renderer is being detached, so all handlers are removed.
            if (e.NewElement == null)
            {
                GenericMotion -= HandleGenericMotion;
                Touch -= HandleTouch;

                _listener.OnSwipeLeft -= HandleOnSwipeLeft;
                _listener.OnSwipeRight -= HandleOnSwipeRight;
                _listener.OnSwipeTop -= HandleOnSwipeTop;
                _listener.OnSwipeDown -= HandleOnSwipeDown;
            }

            // A null OldElement means this is the first element. Swapping one element for another
            // keeps the existing subscriptions, and the handlers act on whichever Element is
            // current.
            if (e.OldElement == null)
            {
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;


                _listener.OnSwipeLeft += HandleOnSwipeLeft;
                _listener.OnSwipeRight += HandleOnSwipeRight;
                _listener.OnSwipeTop += HandleOnSwipeTop;
                _listener.OnSwipeDown += HandleOnSwipeDown;
            }
        }


        public override bool OnTouchEvent(MotionEvent e)
        {
            // The detector's return value is ignored; the base handling still decides whether the
            // event is consumed.
            _detector.OnTouchEvent(e) ;
            return base.OnTouchEvent(e);
        }
        private void HandleTouch(object sender, TouchEventArgs e)
        {
            // Leaving the event unhandled lets Android go on to the view's OnTouchEvent, which is
            // where the detector sees the touch.
            e.Handled = false;
        }


        private void HandleGenericMotion(object sender, GenericMotionEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }

        class CustomGestureListener: GestureDetector.SimpleOnGestureListener
        {
            public event EventHandler OnSwipeDown;

            public event EventHandler OnSwipeTop;

            public event EventHandler OnSwipeLeft;

            public event EventHandler OnSwipeRight;

            /// <summary>
            /// Both thresholds use a strict greater-than test: the distance in pixels and the
            /// velocity in pixels per second must each exceed 100.
            /// </summary>
            private static readonly int SWIPE_THRESHOLD = 100;
            private static readonly int SWIPE_VELOCITY_THRESHOLD = 100;


            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                var diffY = e2.GetY() - e1.GetY();
                var diffX = e2.GetX() - e1.GetX();

                // The larger axis decides the direction. A fling from (100,100) to (300,150) with
                // velocityX 500 has |diffX| 200 against |diffY| 50 and passes both thresholds.
                // Because diffX is positive, it raises OnSwipeRight.
                if (Math.Abs(diffX) > Math.Abs(diffY))
                {
                    if (Math.Abs(diffX) > SWIPE_THRESHOLD && Math.Abs(velocityX) > SWIPE_VELOCITY_THRESHOLD)
                    {
                        if (diffX > 0)
                        {
                            OnSwipeRight?.Invoke(this, null);
                        }
                        else
                        {
                            OnSwipeLeft?.Invoke(this, null);
                        }
                    }
                }
                else
                {
                    if (Math.Abs(diffY) > SWIPE_THRESHOLD && Math.Abs(velocityY) > SWIPE_VELOCITY_THRESHOLD)
                    {
                        // Screen Y grows downward, so a positive diffY is a downward swipe.
                        if (diffY > 0)
                        {
                            OnSwipeDown?.Invoke(this, null);
                        }
                        else
                        {
                            OnSwipeTop?.Invoke(this, null);
                        }
                    }
                }

                return base.OnFling(e1, e2, velocityX, velocityY);
            }

        }

        void HandleOnSwipeLeft(object sender, EventArgs e)
        {
            Element?.OnSwipeLeft();
        }

        void HandleOnSwipeRight(object sender, EventArgs e)
        {
            Element?.OnSwipeRight();
        }

        void HandleOnSwipeTop(object sender, EventArgs e)
        {
            Element?.OnSwipeTop();
        }

        void HandleOnSwipeDown(object sender, EventArgs e)
        {
            Element?.OnSwipeDown();
        }

    }
}
