using Android.Content;
using EvroTro.Core;
using EvroTro.Droid.Helpers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;
using Android.Widget;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Acr.UserDialogs;
using EvroTro.Pages.SettingsPage;

namespace EvroTro.Droid
{
    public class SharingService : ISharing
    {
        public void SharingByWhatsApp()
        {
            
            // if WhatsApp is not installed then display user to install first
            if (appInstalledOrNot("whatsapp") == false)
            {
                UserDialogs.Instance.Toast("Kindly install WhatsApp first");
                return;
            }

            // The path can not be shared, it should be converted to Uri
            string imagePath = GetImagePath();
            Android.Net.Uri uri = Android.Net.Uri.Parse("file://" + imagePath);
            
            // share both image and audio files to WhatsApp
            string audio_path = System.IO.Path.Combine(Common.CommonFilePath, "user_audio.wav");
            Android.Net.Uri uri2 = Android.Net.Uri.Parse("file://" + audio_path);

            List<IParcelable> uris = new List<IParcelable>();
            uris.Add(uri);
            uris.Add(uri2);

            var intent = new Intent();
            intent.SetAction(Intent.ActionSend);
            intent.SetType("*/*");
            intent.PutExtra(Intent.ExtraText, "");
            intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);

            intent.AddFlags(ActivityFlags.NewTask);
            // SetPackage sends the intent straight to WhatsApp, without a chooser.
            intent.SetPackage("com.whatsapp");
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            Android.App.Application.Context.StartActivity(intent);
        }

        /// <summary>
        /// Walks every installed app and returns true at the first whose label contains the given
        /// text, ignoring case. For example, a label of "WhatsApp Business" also matches
        /// "whatsapp".
        /// </summary>
        private bool appInstalledOrNot(string uri)
        {

            bool app_installed = false;
            var flags = Android.Content.PM.PackageInfoFlags.Activities;
            var apps = Android.App.Application.Context.PackageManager.GetInstalledApplications(flags);
            try
            {
                foreach(var app in apps)
                {
                    var name = Android.App.Application.Context.PackageManager.GetApplicationInfo(app.PackageName, 0);
                    if (Android.App.Application.Context.PackageManager.GetApplicationLabel(name).ToLower().Contains(uri.ToLower())) {
                        app_installed = true;
                        break;
                    }
                        
                }

                return app_installed;
            }
            catch (Android.Content.PM.PackageManager.NameNotFoundException e)
            {
                return app_installed;
            }

        }

        public void ShareApp()
        {

            var url = "https://play.google.com/store/apps/details?id=com.calvalin.ulingo";
            var intent = new Intent(Intent.ActionSend);
            intent.PutExtra(Intent.ExtraText, url);
            intent.SetType("text/plain");

            // Forms.Context is the activity given to Forms.Init, so unlike the other intents here
            // this one adds no NewTask flag.
            Forms.Context.StartActivity(Intent.CreateChooser(intent, "Share App"));

        }

        public string GetImagePath()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
        }
        public async Task ShareAchievementImages(string badges)
        {
            try
            {
                // badges must equal a field name in Resource.Drawable. An unknown name makes
                // GetField return null, GetValue then throws, and the exception reaches the
                // caller.
                var id = (int)typeof(Resource.Drawable).GetField(badges).GetValue(null);
                Bitmap bitmap = BitmapFactory.DecodeResource(Android.App.Application.Context.Resources, id);
                string filename = AppConstants.TempBadgeFileName;
                string path = Common.CommonFilePath;
                {
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }
                var filePath = System.IO.Path.Combine(path, filename);
                // PNG is lossless, so the quality value of 100 is ignored; FileMode.Create
                // replaces the previous badge file.
                using (var os = new FileStream(filePath, FileMode.Create))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, os);
                }
                // The bitmap is released once it is written, because the share reads the file, not
                // the bitmap.
                bitmap.Dispose();
                Android.Net.Uri imageUri = Android.Net.Uri.Parse("file://" + path + "/" + filename);

                var intent = new Intent();
                intent.SetAction(Intent.ActionSend);
                intent.SetType("image/jpg");
                intent.PutExtra(Intent.ExtraStream, imageUri);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                // The chooser lets the user pick the receiving app; NewTask is needed because the
                // application context starts it.
                Android.App.Application.Context.StartActivity(Intent.CreateChooser(intent, "Send Images").AddFlags(ActivityFlags.NewTask));

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task ShareWordImage(byte[] imageAsByte)
        {
            try
            {
                // Any encoded image format Android can decode is accepted; it is re-encoded as PNG
                // under TempWordCardFileName and shared the same way as a badge.
                Bitmap bitmap = BitmapFactory.DecodeByteArray(imageAsByte, 0, imageAsByte.Length);
                string filename = AppConstants.TempWordCardFileName;
                string path = Common.CommonFilePath;
                {
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }
                var filePath = System.IO.Path.Combine(path, filename);
                using (var os = new FileStream(filePath, FileMode.Create))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, os);
                }
                bitmap.Dispose();
                Android.Net.Uri imageUri = Android.Net.Uri.Parse("file://" + path + "/" + filename);

                var intent = new Intent();
                intent.SetAction(Intent.ActionSend);
                intent.SetType("image/png");
                intent.PutExtra(Intent.ExtraStream, imageUri);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                Android.App.Application.Context.StartActivity(Intent.CreateChooser(intent, "Send Images").AddFlags(ActivityFlags.NewTask));

            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
    
}
