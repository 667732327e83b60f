/*
 * Underlines the text of a label's native TextView while the effect is attached, and restores the
 * previous paint flags when it is detached.
 */
using Android.Graphics;
using Android.Widget;
using EvroTro.Droid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ResolutionGroupName("EvroTro")]
[assembly: ExportEffect(typeof(UnderlineLabelTextPlatformEffect), nameof(EvroTro.Effects.UnderlineLabelTextEffect))]
namespace EvroTro.Droid.Effects
{
    public class UnderlineLabelTextPlatformEffect : PlatformEffect
    {
        private PaintFlags _oldPaintFlags;

        protected override void OnAttached()
        {
            if (Control is TextView control)
            {
                // Saving the flags before adding UnderlineText lets OnDetached restore them
                // exactly, including any flags set elsewhere.
                _oldPaintFlags = control.PaintFlags;
                control.PaintFlags |= PaintFlags.UnderlineText;
            }
        }

        protected override void OnDetached()
        {
            if (Control is TextView control)
                control.PaintFlags = _oldPaintFlags;
        }
    }
}
