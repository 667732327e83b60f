/*
 * Gives NextLevelProgressBar its look by replacing the native progress bar's drawable with the
 * playerprogress resource.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using System.Drawing;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rect = Android.Graphics.Rect;
using Color = Android.Graphics.Color;
using EvroTro.Droid.Renderers;

[assembly: ExportRenderer(typeof(EvroTro.Views.NextLevelProgressBar), typeof(NextLevelProgressBarRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class NextLevelProgressBarRenderer : ProgressBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ProgressBar> e)
        {
            base.OnElementChanged(e);
            // The drawable can only be set once base setup has created the native control.
            if (base.Control != null)
            {
                Control.ProgressDrawable = Resources.GetDrawable(Resource.Drawable.playerprogress);
            }
        }
    }

}
