using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EvroTro.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvroTro.Tests
{
    /// <summary>
    /// Points the app's data folder at a new temporary folder for one test.
    /// </summary>
    public sealed class TempDataFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evrotro-tests", Guid.NewGuid().ToString("N"));

        public TempDataFolder()
        {
            Directory.CreateDirectory(Path);
            AppConstants.MyDocumentsPath = Path;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}

namespace EvroTro.Tests
{
    using Android.App;

    /// <summary>
    /// Starts the app the way the example does: a fresh device data folder, the launcher activity,
    /// then MainActivity on the Android stand-in.
    /// </summary>
    public static class AppHost
    {
        static DeviceContext device;

        public static string NewDevice()
        {
            NewProcess();
            var home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evrotro-tests", Guid.NewGuid().ToString("N"));
            var documents = System.IO.Path.Combine(home, "Documents");
            Directory.CreateDirectory(documents);
            Environment.SetEnvironmentVariable("HOME", home);
            Android.App.Application.DataFolder = home;
            AppConstants.MyDocumentsPath = documents;
            return documents;
        }

        public static EvroTro.Droid.MainActivity Start()
        {
            ActivityHost.Reset();
            ActivityHost.LaunchMain(typeof(EvroTro.Droid.MainActivity).Assembly);
            var main = ActivityHost.WaitFor<EvroTro.Droid.MainActivity>(TimeSpan.FromSeconds(30));
            Assert.NotNull(main);
            return main;
        }
    
        /// <summary>
        /// A fresh device whose guest, created on the replacement server, is stored as the app's
        /// profile, learning the given language, so the app starts in the home shell.
        /// </summary>
        public static string NewSignedInDevice(int learningLanguageId = 1)
        {
            var documents = NewDevice();
            var guest = EvroTro.Services.Network.EvroTroApiFactory.BuildApiService().AddNewGuest("Android", "device-" + Guid.NewGuid().ToString("N"), 0).Result.Data;
            new EvroTro.Services.Data.UserData().SaveProfile(new EvroTro.Services.Data.Models.UserProfileV2 { GuestId = guest.guest_Id, AccessToken = guest.token });
            EvroTro.Helpers.Settings.SelectedLearningLanguageId = learningLanguageId;
            return documents;
        }

        /// <summary>
        /// The digits the parental gate spells out as words, in order.
        /// </summary>
        public static int[] ParentGateDigits(EvroTro.Pages.PopUpPage.ParentVerificationPageModel gate)
        {
            var names = new[] { AppResources.One, AppResources.Two, AppResources.Three, AppResources.Four, AppResources.Five, AppResources.Six, AppResources.Seven, AppResources.Eight, AppResources.Nine };
            return gate.verificationAnswer.Value.Split(',').Select(e => Array.IndexOf(names, e) + 1).ToArray();
        }

        /// <summary>
        /// Taps the digits the parental gate asks for, as a parent would.
        /// </summary>
        public static void AnswerParentGate(EvroTro.Pages.PopUpPage.ParentVerificationPageModel gate)
        {
            foreach (var digit in ParentGateDigits(gate))
            {
                AppHost.Tap(gate.VerificationCommand, digit.ToString());
            }
        }

        /// <summary>
        /// The player binds a WeChat account on the server, and the app's profile keeps the bound id
        /// (as a bind does).
        /// </summary>
        public static void BindOnServer()
        {
            var id = "wx-" + Guid.NewGuid().ToString("N");
            Assert.True(EvroTro.Services.Network.EvroTroApiFactory.BuildApiService().BindAccount(new EvroTro.Services.Network.Models.BindAccountModel { bind_account_type_id = 2, bind_account_user_id = id }).Result.Data.IsBindSuccess);
            var userData = FreshMvvm.FreshIOC.Container.Resolve<EvroTro.Services.Data.IUserData>();
            var profile = userData.LoadProfile();
            profile.BindAccountUserId = id;
            userData.SaveProfile(profile);
        }

        /// <summary>
        /// What a new process of the app starts from: the earlier device's work ended, no popup, no MessagingCenter
        /// subscriber of an earlier app, and the app's static page-model state as first loaded. The test then
        /// runs on the new device's context.
        /// </summary>
        static void NewProcess()
        {
            device?.End();
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false).Wait();
            }
            device = new DeviceContext();
            System.Threading.SynchronizationContext.SetSynchronizationContext(device);
            var subscriptions = (System.Collections.IDictionary)typeof(Xamarin.Forms.MessagingCenter).GetField("_subscriptions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Xamarin.Forms.MessagingCenter.Instance);
            subscriptions.Clear();
            SetStatic(typeof(EvroTro.ViewModels.PageModelBase), "currentPresentedTab", new Reactive.Bindings.ReactiveProperty<EvroTro.Enums.HomePage2Tab>());
            SetStatic(typeof(EvroTro.Pages.GamePage.LearnPageModel), "ImageUploaded", false);
            SetStatic(typeof(EvroTro.Pages.GamePage.MainGamePageModel4), "fromLoadedStage", false);
            SetStatic(typeof(EvroTro.Pages.GamePage.MainGamePageModel4), "isListenFinished", false);
            SetStatic(typeof(EvroTro.Pages.PurchasePage.PurchasePageModel), "destinationToPosition", 0d);
            EvroTro.Pages.AuthPages.MeChat.WeChatAuthPageModel.isExistAccount = false;
        }

        static void SetStatic(Type type, string field, object value) =>
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

        /// <summary>
        /// The app's work on one device. What a tap starts goes on on the thread pool, where the example runs
        /// it, with no xunit context: that one would make a test wait, once done, for every async void the app
        /// started (an AsyncReactiveCommand's Execute, a message box nobody answers ...). The next device ends
        /// it as a new process would: it lets the work under way finish and drops what is posted after, so an
        /// earlier test's app never reaches the next test's data or screen.
        /// </summary>
        sealed class DeviceContext : System.Threading.SynchronizationContext
        {
            int ended;
            int running;

            public void End()
            {
                System.Threading.Interlocked.Exchange(ref ended, 1);
                WaitUntil(() => System.Threading.Volatile.Read(ref running) == 0, 30);
            }

            public override void Post(System.Threading.SendOrPostCallback callback, object state)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    System.Threading.Interlocked.Increment(ref running);
                    try
                    {
                        if (System.Threading.Volatile.Read(ref ended) == 0)
                        {
                            SetSynchronizationContext(this);
                            callback(state);
                        }
                    }
                    finally
                    {
                        SetSynchronizationContext(null);
                        System.Threading.Interlocked.Decrement(ref running);
                    }
                });
            }

            public override System.Threading.SynchronizationContext CreateCopy() => this;
        }

        /// <summary>
        /// What the signed-in player's app has told the server of this type, in order.
        /// </summary>
        public static string[] Notified(EvroTro.Services.Network.Models.NotifyServerType type)
        {
            var player = EvroTroServer.ServerState.FindByToken(AppConstants.EvroTroApiToken);
            lock (EvroTroServer.ServerState.Gate)
            {
                return EvroTroServer.ServerState.Notifications.Where(n => n.PlayerId == player.Id && n.TypeId == (int)type).Select(n => n.Info).ToArray();
            }
        }

        /// <summary>
        /// Taps a button: waits until its command can execute (a busy or disabled button takes no tap), then
        /// executes it.
        /// </summary>
        public static void Tap(System.Windows.Input.ICommand command, object parameter = null)
        {
            WaitUntil(() => command.CanExecute(parameter));
            command.Execute(parameter);
        }

        /// <summary>
        /// Waits until the condition holds (the app works on timers and background tasks).
        /// </summary>
        public static void WaitUntil(Func<bool> condition, int seconds = 15, Func<string> seen = null)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out waiting" + (seen == null ? "" : "; " + seen()));
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The page a person sees: the top popup, else the top modal page, else the current page of
        /// the root navigation (the Detail of the home shell).
        /// </summary>
        public static Xamarin.Forms.Page ShownPage
        {
            get
            {
                var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack;
                if (popups.Count > 0)
                {
                    return popups[popups.Count - 1];
                }
                var page = Xamarin.Forms.Application.Current.MainPage;
                if (page.Navigation.ModalStack.Count > 0)
                {
                    page = page.Navigation.ModalStack[page.Navigation.ModalStack.Count - 1];
                }
                if (page is Xamarin.Forms.MasterDetailPage shell)
                {
                    page = shell.Detail;
                }
                return page is Xamarin.Forms.NavigationPage navigation ? navigation.CurrentPage : page;
            }
        }

        /// <summary>
        /// The page model of the shown page, once it is of type T.
        /// </summary>
        public static T ShownModel<T>(int seconds = 15) where T : class
        {
            T model = null;
            WaitUntil(() => (model = ShownPage?.BindingContext as T) != null, seconds, () => "shown: " + ShownPage?.GetType().FullName);
            return model;
        }
    }
}
