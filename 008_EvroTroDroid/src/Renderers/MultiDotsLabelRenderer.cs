/*
 * Renders MultiDotsLabel as a native label whose height is fixed at four lines.
 */
using EvroTro.Droid.Renderers;
using EvroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MultiDotsLabel), typeof(MultiDotsLabelRenderer))]

namespace EvroTro.Droid.Renderers
{
    public class MultiDotsLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            // SetLines sets both the minimum and maximum line count to 4.
            Control.SetLines(4);
        }
    }
}
