// Stand-in for SkiaSharp.Views.Forms.SKCanvasViewRenderer of SkiaSharp.Views.Forms on Android: an Android view
// renderer for the Forms canvas view (typed by Xamarin.Forms.View here, so this project needs no SkiaSharp
// stand-in); it draws nothing.
using Xamarin.Forms.Platform.Android;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasViewRenderer : ViewRenderer<Xamarin.Forms.View, global::Android.Views.View>
    {
        [System.Obsolete("This constructor is obsolete as of version 2.5. Please use SKCanvasViewRenderer(Context) instead.")]
        public SKCanvasViewRenderer()
        {
        }

        public SKCanvasViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }
    }
}
