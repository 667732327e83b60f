// Stand-in for CarouselView.FormsPlugin.Android's renderer: Init() only (nothing is rendered).
namespace CarouselView.FormsPlugin.Android
{
    public class CarouselViewRenderer
    {
        public static bool Initialized { get; private set; }

        public static void Init() => Initialized = true;
    }
}
