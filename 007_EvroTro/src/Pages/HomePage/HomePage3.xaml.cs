using System.Web;
using EvroTro.Services.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rc = EvroTro.Resources.Languages;
using Plugin.Media;
using Plugin.Media.Abstractions;
using EvroTro.Models;
using EvroTro.Resources;
using EvroTro.Services;
using static EvroTro.Models.PlayerModel;
using EvroTro.Services.Network;
using EvroTro.Resources.Tools;
using EvroTro.Models.Campaign;
using FFImageLoading.Forms;
using EvroTro.Pages.Campaign;
using EvroTro.Services.VoiceRecorder;
using EvroTro.Services.LoessInterpolator;
using System.Net.Http;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using EvroTro.Pages.Campaign.NewScenarios;
using EvroTro.Pages.Campaign.Progression;
using EvroTro.Services.Campaign.Questline.Abstractions;
using Plugin.DeviceInfo;
using EvroTro.Services.VoiceSpeaker;
using EvroTro.Services.VoiceSpeaker.Abstractions;
using EvroTro.Services.Sound;
using EvroTro.Services.Sound.Abstractions;
using EvroTro.Pages.Popups;
using EvroTro.Core.Services;
using FreshMvvm;
using EvroTro.Animations.Views;
using EvroTro.Services.Dictionaries;
using EvroTro.Views.ButtonView;
using EvroTro.Services.Network.Endpoints.Scenarios.Abstractions;
using EvroTro.Services.Network.Endpoints.Scenarios;
using EvroTro.Pages.Campaign.EquipmentScenario;
using EvroTro.Pages.Shop;
using EvroTro.Services.Campaign.Questline;
using EvroTro.Services.Campaign.Abstractions.Model;
using EvroTro.Services.Campaign.Abstractions;
using EvroTro.Pages.Gamification;
using EvroTro.Services.Voting;
using EvroTro.Pages.Voting;
using EvroTro.Pages.Popups.Abstractions;
using EvroTro.Services.Gamification;
using EvroTro.Pages.BackgroundPage;
using EvroTro.Pages.Quests;
using EvroTro.Services.Gamification.Abstractions;
using EvroTro.Services.Shop;
using EvroTro.Services.Shop.PurchaseResultService;
using Plugin.StoreReview;
using EvroTro.Animations;
using System.Reactive.Linq;
using EvroTro.Animations.Services;
using EvroTro.Animations.BackgroundAnimationsModels.BackgroundPageAnimations;
using EvroTro.Animations.Models;
using EvroTro.Services.Common.Abstractions;
using EvroTro.Services.Notification;
using EvroTro.Services.Notification.Abstractions;
using EvroTro.Services.Shop.CylindersManager;
using static EvroTro.Scenarios.CampaignViewModel;
using EvroTro.Services.Core.Abstractions;
using System.Reactive.Disposables;
using EvroTro.Services.Updates.Abstractions;
using EvroTro.Services.SpellBook.PronounceableSpell;

namespace EvroTro.Pages.HomePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage3 : EvroTro.Pages.Abstractions.ContentPageBase
    {
        public HomePage3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is here to fix iOS Investigation crash.
        /// </summary>
        public void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // This handler must be wired only to a ListView's ItemSelected, since the cast yields
            // null for any other sender.
            var s = (sender as ListView);
            // Clearing the selection lets a tap on the same row raise ItemSelected again. Setting
            // null raises this handler once more with a null item. That call changes nothing and
            // raises no further event.
            s.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled. The hardware back button therefore
            // never navigates away from or closes the home page.
            return true;
        }
    }
}
