/*
 * Holds the settings controls for background music, its volume and notifications. The constructor
 * loads each control from Settings, and the event handlers write changes back. Music start and
 * volume calls go through the page model taken from BindingContext.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using EvroTro.Interfaces;
using EvroTro.Helpers;
using EvroTro.ViewModels;
using EvroTro.Views;
using Plugin.SimpleAudioPlayer;
using Plugin.StoreReview;

namespace EvroTro.Pages.UserProfilePage
{
    public partial class UserNameView : ContentView
    {
        private readonly INotificationManager _notificationManager;
        private PageModelBase _viewModel;
        public UserNameView()
        {
            InitializeComponent();
            _notificationManager =  FreshIOC.Container.Resolve<INotificationManager>();
            bgMusicSwitch.IsToggled = Settings.IsBgMusicOn;
            slider.Value = Settings.BgMusicVolume;
            notificationSwitch.IsToggled = Settings.IsAllowNotification;
            // SafeAnswer shows only for the Chinese market on iOS.
            if (Settings.IsChineseMarket && Device.RuntimePlatform == Device.iOS)
            {
                SafeAnswer.IsVisible = true;
            }
            else
            {
                SafeAnswer.IsVisible = false;
            }
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as cast yields null when the context is not a PageModelBase, which leaves the
            // music handlers with no model to call.
            _viewModel = BindingContext as PageModelBase;
        }


    public void OnToggleBgMusic(object sender, ToggledEventArgs e)
        {
            // On sets both music flags and starts playback; off clears both and stops the player
            // only if it is currently playing.
            if (bgMusicSwitch.IsToggled)
            {
                Settings.IsAllowPlayBgMusic = true;
                Settings.IsBgMusicOn = true;
                // The task is not awaited, so the toggle returns at once.
                Task.Run(async () => await _viewModel.StartBackgroundMusic());

            }
            else
            {
                Settings.IsAllowPlayBgMusic = false;
                Settings.IsBgMusicOn = false;
                if (CrossSimpleAudioPlayer.Current.IsPlaying)
                {
                    CrossSimpleAudioPlayer.Current.Stop();
                }
            }
        }

        public void OnToggleNotification(object sender, ToggledEventArgs e)
        {
            Settings.IsAllowNotification = e.Value;
            if (!e.Value)
            {
                // Only turning notifications off acts on the manager; turning them on just sets
                // the flag.
                _notificationManager.CancelNotification();
            }
        }

        public void OnSliderValueChanged(object sender, ValueChangedEventArgs args)
        {
            // Math.Round rounds to even, so 0.4567 becomes 0.46 and 0.125 becomes 0.12; the
            // rounded value is what gets stored and sent.
            Settings.BgMusicVolume = Math.Round(args.NewValue, 2);
            Task.Run(async () => await _viewModel.ChangeVolumeBackgroundMusic(Settings.BgMusicVolume));
        }
    }
}
