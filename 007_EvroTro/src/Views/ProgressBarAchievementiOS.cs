/*
 * A content view that holds only a bindable float Progress, starting at 0. Nothing here draws it
 * or limits its range.
 */
using Xamarin.Forms;

namespace EvroTro.Views
{
	public class ProgressBarAchievementiOS : ContentView
	{
		public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(float), typeof(ProgressBarAchievementiOS), 0f);

		public float Progress
		{
			set => SetValue(ProgressProperty, value);
			get => (float)GetValue(ProgressProperty);
		}
	}
}
