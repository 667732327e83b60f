// Stand-in for the renderer bases of Xamarin.Forms.Platform.Android (VisualElementRenderer, ViewRenderer and the
// Label/ProgressBar/Switch/Entry/WebView/ScrollView renderers), PlatformEffect and ColorExtensions. Renderers
// are Android views of the stand-in: SetElement calls OnElementChanged, a ViewRenderer makes its native control
// (a stand-in widget that keeps its state, e.g. the WebView keeps the URL it loads); nothing is drawn.
using System;
using System.ComponentModel;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        event EventHandler<VisualElementChangedEventArgs> ElementChanged;
        void SetElement(VisualElement element);
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use VisualElementRenderer(Context) instead.")]
#pragma warning disable CS0618
        protected VisualElementRenderer() : base(Forms.Context)
#pragma warning restore CS0618
        {
        }

        protected VisualElementRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public global::Android.Views.View View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        /// <summary>
        /// Only swaps the PropertyChanged handler and raises both events. The Xamarin.Forms version
        /// also sets up the tracker and the child renderers, and applies the element's properties
        /// to the view.
        /// </summary>
        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(old, element));
        }

        /// <summary>
        /// A wrong element type fails the cast with InvalidCastException, whereas Xamarin.Forms
        /// checks the type first and throws ArgumentException.
        /// </summary>
        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use ViewRenderer(Context) instead.")]
        protected ViewRenderer()
        {
        }

        protected ViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }
            Control = control;
            if (control != null)
            {
                AddView(control);
            }
        }

        // A new native view of TNativeView made with this renderer's context.
        protected virtual TNativeView CreateNativeControl() => (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);

        /// <summary>
        /// Makes the native control as soon as an element arrives. In Xamarin.Forms, ViewRenderer
        /// leaves this to subclasses, whose OnElementChanged calls SetNativeControl, and its
        /// CreateNativeControl returns null unless overridden.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SetElement(null);
            }
            base.Dispose(disposing);
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use LabelRenderer(Context) instead.")]
        public LabelRenderer()
        {
        }

        public LabelRenderer(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public class ProgressBarRenderer : ViewRenderer<ProgressBar, global::Android.Widget.ProgressBar>
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use ProgressBarRenderer(Context) instead.")]
        public ProgressBarRenderer()
        {
        }

        public ProgressBarRenderer(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public class SwitchRenderer : ViewRenderer<Switch, global::Android.Widget.Switch>
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use SwitchRenderer(Context) instead.")]
        public SwitchRenderer()
        {
        }

        public SwitchRenderer(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use EntryRenderer(Context) instead.")]
        public EntryRenderer()
        {
        }

        public EntryRenderer(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use WebViewRenderer(Context) instead.")]
        public WebViewRenderer()
        {
        }

        public WebViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// A plain ViewGroup that does no scrolling, unlike Xamarin.Forms, where this renderer derives
    /// from NestedScrollView.
    /// </summary>
    public class ScrollViewRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use ScrollViewRenderer(Context) instead.")]
#pragma warning disable CS0618
        public ScrollViewRenderer() : base(Forms.Context)
#pragma warning restore CS0618
        {
        }

        public ScrollViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public ScrollView Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public global::Android.Views.View View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (ScrollView)element;
            var args = new VisualElementChangedEventArgs(old, element);
            OnElementChanged(args);
            ElementChanged?.Invoke(this, args);
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, global::Android.Views.View>
    {
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) => self.ToAndroid(global::Android.Graphics.Color.Transparent);

        public static global::Android.Graphics.Color ToAndroid(this Color self, global::Android.Graphics.Color defaultColor)
        {
            if (self.IsDefault)
            {
                return defaultColor;
            }
            return new global::Android.Graphics.Color((int)Math.Round(self.R * 255), (int)Math.Round(self.G * 255), (int)Math.Round(self.B * 255), (int)Math.Round(self.A * 255));
        }

        public static Color ToColor(this global::Android.Graphics.Color color) => Color.FromRgba(color.R, color.G, color.B, color.A);
    }
}
