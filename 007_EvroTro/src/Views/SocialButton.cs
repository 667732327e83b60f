/*
 * An Image that carries a SocialTypes value as a bindable property, defaulting to Undefined, so
 * bindings or styles can tell instances apart.
 */
using System;
using EvroTro.Shared.Models;
using Xamarin.Forms;

namespace EvroTro.Views
{

    public class SocialButton : Image
    {
        public static readonly BindableProperty SocialTypeProperty = BindableProperty.Create(
            "SocialType", typeof(Enum), typeof(SocialButton), SocialTypes.Undefined);

        public SocialTypes SocialType { get { return (SocialTypes)GetValue(SocialTypeProperty); } set { SetValue(SocialTypeProperty, value); } }
    }
}
