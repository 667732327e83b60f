/*
 * Registers an Android renderer for every Forms Label that sets the native text size from the
 * element's FontSize.
 */
using Android.OS;
using Android.Webkit;
using Android.Widget;
using EvroTro.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(CustomLabelRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class CustomLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // Dip units ignore the user's font-scale setting, so a FontSize of 14 gives 14 dp.
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)e.NewElement.FontSize);
            }
        }


    }
}
