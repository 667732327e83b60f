/*
 * A progress bar with one added bindable double, HeightExtended, which is 10 when not set.
 */
using Xamarin.Forms;

namespace EvroTro.Views
{
	public class ProgressBarMainPage : ProgressBar
	{
		public static readonly BindableProperty HeightExtendedProperty = BindableProperty.Create(nameof(HeightExtended), typeof(double), typeof(ProgressBarMainPage), 10d);
		public double HeightExtended
		{
			get => (double)GetValue(HeightExtendedProperty);
			set => SetValue(HeightExtendedProperty, value);
		}
	}
}
