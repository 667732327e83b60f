/*
 * A progress bar with three extra bindable appearance values: a tint colour, a bar height and a
 * background colour. Views can set or bind them.
 */
using Xamarin.Forms;

namespace EvroTro.Views
{
	public class NextLevelProgressBar : ProgressBar
	{
		public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(CustomProgressBar), Color.Black);
		/// <summary>
		/// The height defaults to 10 when not set. The colour defaults are a black tint and a white
		/// background.
		/// </summary>
		public static readonly BindableProperty HeightExtendedProperty = BindableProperty.Create(nameof(HeightExtended), typeof(double), typeof(NextLevelProgressBar), 10d);
		public static readonly BindableProperty BackgroundColorExtendedProperty = BindableProperty.Create(nameof(BackgroundColorExtended), typeof(Color), typeof(SplashScreenProgressBar), Color.White);

		public Color TintColor
		{
			get => (Color)GetValue(TintColorProperty);
			set => SetValue(TintColorProperty, value);
		}

		public double HeightExtended
		{
			get => (double)GetValue(HeightExtendedProperty);
			set => SetValue(HeightExtendedProperty, value);
		}

		public Color BackgroundColorExtended
		{
			get => (Color)GetValue(BackgroundColorExtendedProperty);
			set => SetValue(BackgroundColorExtendedProperty, value);
		}
	}
}
