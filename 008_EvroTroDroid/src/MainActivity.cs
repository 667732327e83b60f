/*
 * Android entry activity that prepares the app before any page runs. It sets a shared documents
 * path and debugger hooks, initializes the popup, current-activity, image, carousel, dialog and
 * animation plugins along with Xamarin.Forms, and registers the Android services in the FreshIOC
 * container. Only after that does it load App, so pages can resolve those services. It also
 * forwards lifecycle, permission and back-button events to the plugins and Umeng analytics, and
 * frees image memory when the system asks.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms;
using EvroTro.Droid.DependencyServices;
using FreshMvvm;
using EvroTro.Core;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using FFImageLoading.Forms.Platform;
using CarouselView.FormsPlugin.Android;
using EvroTro.Services.Network;
using FFImageLoading;
using Plugin.Permissions;
using Plugin.CurrentActivity;
using Com.Umeng.Analytics;
using Com.Umeng.Commonsdk;
using Rg.Plugins.Popup;
using Acr.UserDialogs;

namespace EvroTro.Droid
{
    [Activity(Icon = "@drawable/icon", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());

            // Set before LoadApplication so shared code already has the documents path when App
            // starts.
            AppConstants.MyDocumentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            base.OnCreate(bundle);

            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
            
            Popup.Init(this, bundle);
            // Plugins receive this activity and bundle first; LoadDependencies must run before new
            // App() so the container is filled when App resolves services.
            CrossCurrentActivity.Current.Activity = this;
            CrossCurrentActivity.Current.Init(this, bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);
            CachedImageRenderer.Init(true);
            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            UserDialogs.Init(this);
            Lottie.Forms.Droid.AnimationViewRenderer.Init();
            LoadDependencies();
            LoadApplication(new App());
            // PreInit runs after the app is loaded; OnPause and OnResume report to MobclickAgent
            // only while UMConfigure.IsInit is true.
            UMConfigure.PreInit(this, AppConstants.UmengAppKey, AppConstants.UmengChannel);
        }

        
        protected override void OnPause()
        {
            base.OnPause();
            if (UMConfigure.IsInit)
            {
                MobclickAgent.OnPause(this);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (UMConfigure.IsInit)
            {
                MobclickAgent.OnResume(this);
            }
        }
        /// <summary>
        /// Both handlers only break into an attached debugger; they neither mark the exception
        /// observed nor stop the normal crash behavior.
        /// </summary>
        static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void LoadDependencies()
        {
            IFreshIOC container = FreshIOC.Container;

            container.Register<Services.VoiceRecorder.Abstractions.IVoiceRecorder, Services.VoiceRecorder.Android.VoiceRecorder>();
            // AsMultiInstance gives every resolve of IVoiceSpeaker a new instance, while
            // AsSingleton registrations share one instance.
            container.Register<Services.VoiceSpeaker.Abstractions.IVoiceSpeaker, Services.VoiceSpeaker.Android.VoiceSpeaker>().AsMultiInstance();
            container.Register<Services.FrequencyResolver.IFrequencyResolver, Services.FrequencyResolver.FrequencyResolver>();
            // The API client and the mock data service are built once here, and that same object
            // is returned on each resolve.
            container.Register<IEvroTroApi>(EvroTroApiFactory.BuildApiService());
            container.Register<IMockDataService>(new Data.Mock.MockDataService());
            container.Register<ISharing, SharingService>().AsSingleton();
            container.Register<Pages.WeChat.IWeixin, WXApi.Weixin>().AsSingleton();
            container.Register<Pages.SettingsPage.IScreenCapture, IScreenCapture_Android>().AsSingleton();
            container.Register<Interfaces.IVersionInfo, VersionInfo>().AsSingleton();
            container.Register<Pages.Alipay.IAlipay, Alipay>().AsSingleton();
            container.Register<Interfaces.IClipBoard, Clipboard>().AsSingleton();
            container.Register<Interfaces.IImageCompress, ImageCompress>().AsSingleton();
            container.Register<Interfaces.ILocaleInfo, LocaleInfo>().AsSingleton();
            container.Register<Interfaces.IAppleSignInService, AppleSignInService>().AsSingleton();
            container.Register<InAppPurchase.IInAppPurchase, GooglePlayBilling>().AsSingleton();
            container.Register<Interfaces.INotificationManager, AndroidNotificationManager>().AsSingleton();
            container.Register<Interfaces.IUmengAnalytics, UmengAnalytics>().AsSingleton();

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwarding lets Plugin.Permissions complete its pending request before the base
            // class handles the result.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // Popup decides whether an open popup consumes the back press; base.OnBackPressed runs
            // only if none does.
            Popup.SendBackPressed(base.OnBackPressed);
        }

        public override void OnTrimMemory([GeneratedEnum] Android.Content.TrimMemory level)
        {
            // At every trim level, regardless of level, this drops FFImageLoading's in-memory
            // cache and forces a full blocking collection so freed bitmap memory can be reclaimed.
            ImageService.Instance.InvalidateMemoryCache();
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            base.OnTrimMemory(level);
        }
        
        public override void OnLowMemory()
        {
            // Same cleanup as OnTrimMemory.
            ImageService.Instance.InvalidateMemoryCache();
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            base.OnLowMemory();
        }
    }
}
