/*
 * Defines a reusable menu button view with bindable title, command and active state, so a page can
 * set or bind them from XAML. The constructor points the inner container's bindings at the control
 * itself.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace EvroTro.Pages.HomePage
{
    public partial class HomeTopMenuButton : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(HomeTopMenuButton), null, BindingMode.TwoWay);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(HomeTopMenuButton), null, BindingMode.TwoWay);

        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(HomeTopMenuButton), false, BindingMode.TwoWay);

        public HomeTopMenuButton()
        {
            InitializeComponent();

            // This must come after InitializeComponent, which creates _container. Only the inner
            // container is rebound, so the control's own BindingContext is still inherited from
            // the page, and outside bindings on Title, Command and IsActive still resolve there.
            _container.BindingContext = this;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }
}
