/*
 * Applies to every Forms Entry on Android; when a new element is attached, the native background
 * is replaced with a transparent colour.
 */
using Android.OS;
using Android.Content;
using EvroTro.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(EntryUnderlineColorRenderer))]
namespace EvroTro.Droid.Renderers
{
    /// <summary>
    /// Renderer used to avoid line under Android Entry
    /// </summary>
    public class EntryUnderlineColorRenderer : EntryRenderer
    {      
        
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // Skips the change when the element is being detached or no native control exists yet.
            if (Control == null || e.NewElement == null) return;
            Control?.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
        }
    }
}
