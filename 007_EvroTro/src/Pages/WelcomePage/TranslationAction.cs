/*
 * Slides a visual element to the set X and Y offsets when its trigger fires.
 */
using Xamarin.Forms;

namespace EvroTro.Pages.WelcomePage
{
    public class TranslationAction : TriggerAction<VisualElement>
    {
        int duration = 250;

        public TranslationAction()
        {
        }

        protected override void Invoke(VisualElement view)
        {
            // An unset X or Y keeps the current offset, truncated to an int; Duration defaults to
            // 250 ms.
            view.TranslateTo(X ?? (int)view.TranslationX, Y ?? (int)view.TranslationY, (uint)Duration, Easing);
        }

        public int? Y { get; set; }

        public int? X { get; set; }

        public int Duration { get => duration; set => duration = value; }

        public Easing Easing { get; set; }
    }
}
