/*
 * Registers an Android renderer for CustomProgressBar that colours the native bar from the
 * element's TintColor and BackgroundColor when an element is attached. The colours are read only
 * in OnElementChanged, so later changes to those properties are not reapplied by this code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using EvroTro.Droid;
using EvroTro.Views;
using Android.Content;
using Android.Graphics.Drawables;

[assembly: ExportRenderer(typeof(CustomProgressBar), typeof(EvroTro.Droid.Renderers.CustomProgressBarRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class CustomProgressBarRenderer : ProgressBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The cast depends on the export attribute, which registers this renderer only for
                // CustomProgressBar.
                var progress = (CustomProgressBar)Element;

                // TintColor is applied both as a PorterDuff SrcIn filter on the progress drawable
                // and as the progress tint list.
                Control.ProgressDrawable.SetColorFilter(Xamarin.Forms.Platform.Android.ColorExtensions.ToAndroid(progress.TintColor), Android.Graphics.PorterDuff.Mode.SrcIn);
                Control.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(Xamarin.Forms.Platform.Android.ColorExtensions.ToAndroid(progress.TintColor));

                // BackgroundColor tints both the view background and the track drawn behind the
                // progress.
                Control.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Xamarin.Forms.Platform.Android.ColorExtensions.ToAndroid(progress.BackgroundColor));
                Control.ProgressBackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Xamarin.Forms.Platform.Android.ColorExtensions.ToAndroid(progress.BackgroundColor));

            }
        }
    }
}
