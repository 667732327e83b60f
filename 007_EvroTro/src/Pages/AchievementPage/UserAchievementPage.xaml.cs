/*
 * Code-behind for the user achievement page; the constructor only builds the XAML-compiled layout,
 * so its named controls exist before the page model looks them up by name.
 */
using FFImageLoading.Forms;
using FreshMvvm;
using Lottie.Forms;
using Reactive.Bindings;
using EvroTro.Pages.Abstractions;
using EvroTro.Services.Data.Models;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using EvroTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reactive.Subjects;
using System.Reactive;

namespace EvroTro.Pages.AchievementPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAchievementPage : ContentPageBase
    {
        public UserAchievementPage()
        {
            InitializeComponent();
        }
    }
}
