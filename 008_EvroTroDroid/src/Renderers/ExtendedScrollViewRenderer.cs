/*
 * Renders ExtendedScrollView and, on every property change of its element, turns off the
 * horizontal scroll bar of the scroll view's first child view. The handler is attached when the
 * first element is assigned.
 */
using System;
using System.ComponentModel;
using EvroTro.Droid.Renderers;
using EvroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRendererAttribute(typeof(ExtendedScrollView), typeof(ExtendedScrollViewRenderer))]
namespace EvroTro.Droid.Renderers
{
    public class ExtendedScrollViewRenderer : ScrollViewRenderer
    {
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null && Element != null)
            {
                if (e.OldElement != null)
                {
                    e.OldElement.PropertyChanged -= OnElementPropetyChanged;
                }

                // Any later property change on the element reapplies the scroll bar setting.
                e.NewElement.PropertyChanged += OnElementPropetyChanged;
            }
        }

        private void OnElementPropetyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // With no child views there is nothing to change, so the call is skipped.
                if (this.ChildCount > 0)
                {
                    this.GetChildAt(0).HorizontalScrollBarEnabled = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        } 
    }
}
