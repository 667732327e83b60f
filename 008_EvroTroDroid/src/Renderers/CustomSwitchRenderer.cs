/*
 * Renders CustomSwitch on Android, colouring the thumb yellow when checked and gray when not, and
 * keeping the Forms IsToggled value in step with the native switch. OnElementChanged sets the
 * starting colour and subscribes to CheckedChange, and Dispose unsubscribes before the base class
 * releases the control.
 */
using Android.Content;
using Android.Graphics;
using EvroTro.Droid.Renderers;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(EvroTro.Views.CustomSwitch), typeof(CustomSwitchRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class CustomSwitchRenderer : SwitchRenderer
    {
    

        protected override void Dispose(bool disposing)
        {
            if (Control != null)
            {
                // Detaching the handler keeps checked-change events from reaching a disposed
                // renderer.
                Control.CheckedChange -= OnCheckedChange;
            }
            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Switch> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                if (Control.Checked)
                {
                    Control.ThumbDrawable.SetColorFilter(Color.Rgb(255, 237, 49), PorterDuff.Mode.SrcAtop);
                }
                else
                {
                    Control.ThumbDrawable.SetColorFilter(Color.Gray, PorterDuff.Mode.SrcAtop);
                }

                Control.CheckedChange += OnCheckedChange;
            }
        }

        private void OnCheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            // SetValueFromRenderer writes the native state into IsToggled without it being sent
            // back to the renderer as an update.
            Element.SetValueFromRenderer(Xamarin.Forms.Switch.IsToggledProperty, Control.Checked);

            // Same colour rule as in OnElementChanged: Rgb(255, 237, 49) when checked, gray
            // otherwise, drawn with SrcAtop over the thumb.
            if (Control.Checked)
            {
                Control.ThumbDrawable.SetColorFilter(Color.Rgb(255, 237, 49), PorterDuff.Mode.SrcAtop);
            }
            else
            {
                Control.ThumbDrawable.SetColorFilter(Color.Gray, PorterDuff.Mode.SrcAtop);
            }
        }
    }
}
