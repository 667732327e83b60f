// Stand-in for Android.Views, Android.Widget and Android.Webkit (Mono.Android): views keep their state and
// raise their events when a caller dispatches input; nothing is drawn. GestureDetector recognises flings.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        PointerDown = 5,
        PointerUp = 6,
    }

    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 1,
        HideNavigation = 2,
        Fullscreen = 4,
        LayoutStable = 256,
        LayoutHideNavigation = 512,
        LayoutFullscreen = 1024,
        Immersive = 2048,
        ImmersiveSticky = 4096,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public class PointerCoords : Java.Lang.Object
        {
            public float X;
            public float Y;
            public float Pressure;
            public float Size;
        }

        readonly PointerCoords[] pointers;

        MotionEvent(long downTime, long eventTime, MotionEventActions action, PointerCoords[] pointers)
        {
            DownTime = downTime;
            EventTime = eventTime;
            Action = action;
            this.pointers = pointers;
        }

        public MotionEventActions Action { get; }
        public long DownTime { get; }
        public long EventTime { get; }
        public int PointerCount => pointers.Length;

        public float GetX() => pointers[0].X;
        public float GetY() => pointers[0].Y;
        public float GetX(int pointerIndex) => pointers[pointerIndex].X;
        public float GetY(int pointerIndex) => pointers[pointerIndex].Y;

        public void GetPointerCoords(int pointerIndex, PointerCoords outPointerCoords)
        {
            outPointerCoords.X = pointers[pointerIndex].X;
            outPointerCoords.Y = pointers[pointerIndex].Y;
            outPointerCoords.Pressure = pointers[pointerIndex].Pressure;
            outPointerCoords.Size = pointers[pointerIndex].Size;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent(downTime, eventTime, action, new[] { new PointerCoords { X = x, Y = y, Pressure = 1 } });
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, PointerCoords[] pointerCoords)
        {
            return new MotionEvent(downTime, eventTime, action, pointerCoords);
        }
    }

    public class View : Java.Lang.Object
    {
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class GenericMotionEventArgs : EventArgs
        {
            public GenericMotionEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Resources Resources => (Context ?? Android.App.Application.Context).Resources;
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool Pressed { get; set; }
        public bool Enabled { get; set; } = true;
        public bool HorizontalScrollBarEnabled { get; set; } = true;
        public bool VerticalScrollBarEnabled { get; set; } = true;
        public StatusBarVisibility SystemUiVisibility { get; set; }
        public ColorStateList BackgroundTintList { get; set; }

        // Not in Mono.Android: the colour given to SetBackgroundColor.
        public Color? BackgroundColor { get; private set; }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<GenericMotionEventArgs> GenericMotion;

        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Width = r - l;
            Height = b - t;
        }

        public virtual void SetBackgroundColor(Color color) => BackgroundColor = color;

        public virtual void Draw(Canvas canvas)
        {
        }

        /// <summary>
        /// Returns false for every view, Button included; in Android an enabled clickable view
        /// consumes the touch and returns true.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual void OnWindowFocusChanged(bool hasWindowFocus)
        {
        }

        // The touch listener (Touch event) first; OnTouchEvent when no listener handled it.
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // The Touch listener runs even when Enabled is false; Android calls the touch listener
            // only for an enabled view.
            var handler = Touch;
            if (handler != null)
            {
                var args = new TouchEventArgs(true, e);
                handler(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        public virtual bool DispatchGenericMotionEvent(MotionEvent e)
        {
            // With no GenericMotion listener, or one that clears Handled, the result is false;
            // Android then falls back to OnGenericMotionEvent, which this class does not have.
            var handler = GenericMotion;
            if (handler == null)
            {
                return false;
            }
            var args = new GenericMotionEventArgs(true, e);
            handler(this, args);
            return args.Handled;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        /// <summary>
        /// Adds without a parent check, so a view can sit in several groups or twice in one;
        /// Android throws IllegalStateException when the child already has a parent.
        /// </summary>
        public virtual void AddView(View child) => children.Add(child);
        public virtual void RemoveView(View view) => children.Remove(view);
        public virtual void RemoveAllViews() => children.Clear();
    }

    // The window of an activity; its decor view has the size of a 1080×1920 phone screen.
    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            DecorView = new ViewGroup(context);
            DecorView.Layout(0, 0, 1080, 1920);
        }

        public View DecorView { get; }
    }

    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
        }

        const float TouchSlop = 16;
        const float MinimumFlingVelocity = 50;

        readonly IOnGestureListener listener;
        MotionEvent down;
        MotionEvent last;

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener;
        }

        public GestureDetector(Context context, IOnGestureListener listener) : this(listener)
        {
        }

        // Down → OnDown; Move → OnScroll; Up → OnFling when fast enough (pixels per second), else OnSingleTapUp
        // when it barely moved.
        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = last = e;
                    return listener.OnDown(e);
                case MotionEventActions.Move:
                    if (down == null)
                    {
                        return false;
                    }
                    // Raised on every Move after Down, even inside TouchSlop; Android reports
                    // scrolls only once the pointer has left the touch slop, and this detector
                    // never calls OnShowPress or OnLongPress.
                    var scrolled = listener.OnScroll(down, e, last.GetX() - e.GetX(), last.GetY() - e.GetY());
                    last = e;
                    return scrolled;
                case MotionEventActions.Up:
                    if (down == null)
                    {
                        return false;
                    }
                    var start = down;
                    down = last = null;
                    var dx = e.GetX() - start.GetX();
                    var dy = e.GetY() - start.GetY();
                    // The velocity is the average over the whole gesture from Down to Up, where
                    // Android's detector takes it from a VelocityTracker fed with the moves.
                    var seconds = Math.Max(1, e.EventTime - start.EventTime) / 1000f;
                    var vx = dx / seconds;
                    var vy = dy / seconds;
                    if (Math.Abs(vx) > MinimumFlingVelocity || Math.Abs(vy) > MinimumFlingVelocity)
                    {
                        return listener.OnFling(start, e, vx, vy);
                    }
                    return Math.Abs(dx) < TouchSlop && Math.Abs(dy) < TouchSlop && listener.OnSingleTapUp(e);
                default:
                    down = last = null;
                    return false;
            }
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }
        /// <summary>
        /// TextSize gives the size in TextSizeUnit as it was set (14 sp by default); Android's
        /// TextView.TextSize reports the size in pixels.
        /// </summary>
        public float TextSize { get; private set; } = 14;
        public ComplexUnitType TextSizeUnit { get; private set; } = ComplexUnitType.Sp;
        public int Lines { get; private set; }
        public PaintFlags PaintFlags { get; set; } = PaintFlags.AntiAlias;

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSizeUnit = unit;
            TextSize = size;
        }

        public void SetLines(int lines) => Lines = lines;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        bool isChecked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public void Toggle() => Checked = !Checked;
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Drawable ThumbDrawable { get; set; } = new Drawable();
        public Drawable TrackDrawable { get; set; } = new Drawable();
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        /// <summary>
        /// Stored as set, with no clamping to the range 0 to Max as Android's ProgressBar does; Max
        /// has no effect on it.
        /// </summary>
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        public Drawable ProgressDrawable { get; set; } = new Drawable();
        public ColorStateList ProgressTintList { get; set; }
        public ColorStateList ProgressBackgroundTintList { get; set; }
    }
}

namespace Android.Webkit
{
    using Android.Views;

    // Keeps the URL it was asked to load.
    public class WebView : ViewGroup
    {
        readonly List<string> loaded = new List<string>();

        public WebView(Context context) : base(context)
        {
        }

        public string Url { get; private set; }
        /// <summary>
        /// Not in Android.Webkit: a copy of every URL passed to LoadUrl, oldest first.
        /// </summary>
        public IReadOnlyList<string> LoadedUrls => loaded.ToArray();

        public virtual void LoadUrl(string url)
        {
            Url = url;
            loaded.Add(url);
        }
    }
}
