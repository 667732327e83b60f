// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: LoadApplication makes the app current
// and sends it start; pausing sends sleep and resuming after a pause sends resume; back goes to the app's page
// first. There is no view tree: the page the app shows is marked as on screen (platform enabled, Appearing),
// and an alert, which needs a person's answer, is answered as dismissed.
using System;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::AndroidX.AppCompat.App.AppCompatActivity
    {
        Xamarin.Forms.Application application;
        bool sleeping;

        // Not in Xamarin.Forms: the application given to LoadApplication.
        public Xamarin.Forms.Application LoadedApplication => application;

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.Current = application;
            // Only the activity hosting the current application answers (an earlier one still alive must not).
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                if (Xamarin.Forms.Application.Current == this.application)
                {
                    alert.SetResult(false);
                }
            });
            application.DescendantAdded += (sender, e) => Enable(e.Element);
            application.PageAppearing += (sender, page) => Enable(page);
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                {
                    Show(application.MainPage);
                }
            };
            Show(application.MainPage);
            application.SendStart();
        }

        static void Show(Page page)
        {
            if (page != null)
            {
                Enable(page);
                page.SendAppearing();
            }
        }

        static void Enable(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
            }
            foreach (var child in element.LogicalChildren)
            {
                Enable(child);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (application != null && !sleeping)
            {
                sleeping = true;
                application.SendSleep();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (application != null && sleeping)
            {
                sleeping = false;
                application.SendResume();
            }
        }

        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() == true)
            {
                return;
            }
            base.OnBackPressed();
        }
    }
}
