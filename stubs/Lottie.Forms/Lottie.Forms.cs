// Stand-in for Lottie for Xamarin.Forms (Com.Airbnb.Xamarin.Forms.Lottie): the animation view with the
// bindable Animation, IsPlaying and Loop the EvroTro XAML sets, and the Android renderer's Init, written
// from EvroTro's XAML and call sites only.
using Xamarin.Forms;

namespace Lottie.Forms
{
    /// <summary>
    /// A view that shows the Lottie animation named by Animation; IsPlaying starts and stops it, Loop repeats
    /// it. Headless there is nothing to draw, so the view only carries this state for bindings and layout.
    /// </summary>
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null);

        public static readonly BindableProperty IsPlayingProperty =
            BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty LoopProperty =
            BindableProperty.Create(nameof(Loop), typeof(bool), typeof(AnimationView), false);

        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }
    }
}

namespace Lottie.Forms.Droid
{
    /// <summary>The Android renderer's set-up call; headless Forms has no native renderers to register.</summary>
    public class AnimationViewRenderer
    {
        public static void Init()
        {
        }
    }
}
