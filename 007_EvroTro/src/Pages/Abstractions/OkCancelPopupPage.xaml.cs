/*
 * Popup page that exposes bindable OK and Cancel commands and routes background taps to Cancel.
 * The view model supplies the command behaviour.
 */
using Reactive.Bindings;
using System.Reactive.Disposables;
using System.Windows.Input;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using EvroTro.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.Abstractions
{
	public partial class OkCancelPopupPage : PopupPage
	{
		/// <summary>
		/// Two-way bindable properties let a view model supply the command objects.
		/// </summary>
		public static readonly BindableProperty OkCommandProperty =
			BindableProperty.Create(
				nameof(OkCommand),
				typeof(ICommand),
				typeof(OkCancelPopupPage),
				default(ICommand),
				BindingMode.TwoWay);

		public static readonly BindableProperty CancelCommandProperty =
			BindableProperty.Create(
				nameof(CancelCommand),
				typeof(ICommand),
				typeof(OkCancelPopupPage),
				default(ICommand),
				BindingMode.TwoWay);

		public OkCancelPopupPage()
		{
			InitializeComponent();

			// Turns off automatic closing on a background tap, so OnBackgroundClicked decides what
			// happens instead.
			CloseWhenBackgroundIsClicked = false;
		}

		public ICommand OkCommand
		{
			get => (ICommand)GetValue(OkCommandProperty);
			set => SetValue(OkCommandProperty, value);
		}

		public ICommand CancelCommand
		{
			get => (ICommand)GetValue(CancelCommandProperty);
			set => SetValue(CancelCommandProperty, value);
		}

        protected override bool OnBackgroundClicked()
        {
            // The command runs only if CanExecute allows it. Otherwise the tap does nothing.
            if (CancelCommand.CanExecute(null))
            {
                CancelCommand.Execute(null);
            }

            return false;
        }
    }
}
