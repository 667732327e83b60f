/*
 * Gives ProgressBarAchievementAndroid its look by replacing the native progress drawable with the
 * achievementdefaultprogress resource, once the base renderer has built the control.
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

[assembly: ExportRenderer(typeof(EvroTro.Views.ProgressBarAchievementAndroid), typeof(ProgressBarAchievementAndroidRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class ProgressBarAchievementAndroidRenderer : ProgressBarRenderer
    {
        /// <summary>
        /// The context is passed to the base renderer and later used to load the drawable.
        /// </summary>
        public ProgressBarAchievementAndroidRenderer(Context context) : base(context)
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ProgressBar> e)
        {
            base.OnElementChanged(e);
            if (base.Control != null)
            {
                // Context.GetDrawable resolves the resource against the renderer's context and its
                // theme.
                Control.ProgressDrawable = base.Context.GetDrawable(Resource.Drawable.achievementdefaultprogress);
            }
        }
    }

}
