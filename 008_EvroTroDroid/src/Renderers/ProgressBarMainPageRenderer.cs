/*
 * Gives ProgressBarMainPage its look by replacing the native progress drawable with the
 * achievementmainpageprogress resource, once the base renderer has built the control.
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

[assembly: ExportRenderer(typeof(EvroTro.Views.ProgressBarMainPage), typeof(ProgressBarMainPageRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class ProgressBarMainPageRenderer : ProgressBarRenderer
    {
        public ProgressBarMainPageRenderer(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ProgressBar> e)
        {
            base.OnElementChanged(e);
            // The drawable can only be set once base setup has created the native control.
            if (base.Control != null)
            {
                Control.ProgressDrawable = Resources.GetDrawable(Resource.Drawable.achievementmainpageprogress);
            }
        }
    }

}
