/*
 * A ProgressBar subclass that only declares three extra bindable properties: a tint color, a
 * height and a background color. Their defaults are dark blue, 10.0 and white. Nothing in this
 * class reads them or has a change callback, so they take effect only where other code reads them.
 */
using Xamarin.Forms;

namespace EvroTro.Views
{
    public class SplashScreenProgressBar : ProgressBar
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(
            propertyName: "TintColor",
            returnType: typeof(Color),
            declaringType: typeof(SplashScreenProgressBar),
            defaultValue: Color.DarkBlue);

        /// <summary>
        /// A plain double, with no validation or unit conversion applied here.
        /// </summary>
        public static readonly BindableProperty HeightExtendedProperty = BindableProperty.Create(
            propertyName: "HeightExtended",
            returnType: typeof(double),
            declaringType: typeof(SplashScreenProgressBar),
            defaultValue: 10.0);

        public static readonly BindableProperty BackgroundColorExtendedProperty = BindableProperty.Create(
            propertyName: "BackgroundColorExtended",
            returnType: typeof(Color),
            declaringType: typeof(SplashScreenProgressBar),
            defaultValue: Color.White);

        public Color TintColor { get { return (Color)GetValue(TintColorProperty); } set { SetValue(TintColorProperty, value); } }
        public double HeightExtended { get { return (double)GetValue(HeightExtendedProperty); } set { SetValue(HeightExtendedProperty, value); } }
        public Color BackgroundColorExtended { get { return (Color)GetValue(BackgroundColorExtendedProperty); } set { SetValue(BackgroundColorExtendedProperty, value); } }
    }
}
