using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvroTro.Pages.GamePage;

namespace EvroTro.Pages.HomePage
{
	/// <summary>
	/// Home bottom menu button
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomeBottomMenuButton : ContentView
	{
		/// <summary>
		/// The icon property.
		/// </summary>
		public static readonly BindableProperty IconProperty =
			BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(HomeBottomMenuButton), null,
				BindingMode.OneWay, null, OnIconChanged);

		/// <summary>
		/// The active icon property.
		/// </summary>
		public static readonly BindableProperty IconActiveProperty =
			BindableProperty.Create(nameof(IconActive), typeof(ImageSource), typeof(HomeBottomMenuButton), null,
				BindingMode.OneWay, null, OnIconChanged);

		/// <summary>
		/// The command property.
		/// </summary>
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(HomeBottomMenuButton));

		/// <summary>
		/// The is active property.
		/// </summary>
		public static readonly BindableProperty IsActiveProperty =
			BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(HomeBottomMenuButton), default(bool), BindingMode.OneWay, null, OnIsActiveChanged);

		/// <summary>
		/// Initializes a new instance of the <see cref="EvroTro.Pages.HomePage.HomeBottomMenuButton"/> class.
		/// </summary>
		public HomeBottomMenuButton()
		{
			InitializeComponent();
			// Bindings declared inside the grid resolve against this control's own properties
			// rather than the page's binding context.
			backgroundGrid.BindingContext = this;
		}

		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		/// <value>The icon.</value>
		public ImageSource Icon
		{
			get => (ImageSource)GetValue(IconProperty);
			set => SetValue(IconProperty, value);
		}

		/// <summary>
		/// Gets or sets the active icon.
		/// </summary>
		/// <value>The active icon.</value>
		public ImageSource IconActive
		{
			get => (ImageSource)GetValue(IconActiveProperty);
			set => SetValue(IconActiveProperty, value);
		}

		/// <summary>
		/// Shared by Icon and IconActive, so changing either one recomputes the shown image for the
		/// current state.
		/// </summary>
		private static void OnIconChanged(BindableObject bindable, object oldvalue, object newvalue)
			=> ((HomeBottomMenuButton)bindable).UpdateIcon();

		/// <summary>
		/// Gets or sets the command.
		/// </summary>
		/// <value>The command.</value>
		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:EvroTro.Pages.HomePage.HomeBottomMenuButton"/> is
		/// active.
		/// </summary>
		/// <value><c>true</c> if is active; otherwise, <c>false</c>.</value>
		public bool IsActive
		{
			get => (bool)GetValue(IsActiveProperty);
			set => SetValue(IsActiveProperty, value);
		}

		/// <summary>
		/// Switching state only re-picks between the two stored icons. Neither icon is changed.
		/// </summary>
		private static void OnIsActiveChanged(BindableObject bindable, object oldvalue, object newvalue)
			=> ((HomeBottomMenuButton)bindable).UpdateIcon();

		private void UpdateIcon()
		{
			// The active icon is used only while IsActive is true. A null IconActive shows no
			// image in that state rather than falling back to Icon.
			icon.Source = IsActive ? IconActive : Icon;
		}
	}
}
