/*
 * Takes a screenshot of the current Xamarin.Forms activity by drawing its window's root view into
 * a bitmap, saves it as a PNG in the pictures folder and returns that file's path.
 */
using Android.Graphics;
using Android.App;
using Android.Views;
using EvroTro.Pages.SettingsPage;
using Xamarin.Forms;
using System.IO;
using System;

namespace EvroTro.Droid
{
    public class IScreenCapture_Android : Activity, IScreenCapture
    {
        public static Activity Activity { get; set; }

        /// <summary>
        /// The capture's file in the pictures folder, which the WeChat image share reads back.
        /// </summary>
        public const string CaptureFileName = "screencapture.png";

        public IScreenCapture_Android()
        {
        }

        public string ScreenCapture()
        {
            string filepath = string.Empty;
            try {
                filepath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), CaptureFileName);

                // The cast needs Forms.Context to be an Activity. A view that is not yet laid out
                // has zero size, CreateBitmap then throws, and the catch below absorbs it.
                Android.Views.View u = ((Android.App.Activity)Xamarin.Forms.Forms.Context).Window.DecorView;

                using (Bitmap b = Bitmap.CreateBitmap(u.Width, u.Height, Bitmap.Config.Argb8888))
                {
                    Canvas c = new Canvas(b);
                    u.Draw(c);
                    // FileMode.Create overwrites the previous capture each time.
                    using (FileStream fs = new FileStream(filepath, FileMode.Create))
                    {
                        b.Compress(Bitmap.CompressFormat.Png, 90, fs);
                        fs.Flush();
                        fs.Close();
                    }
                }
            }
            catch(Exception ex)
            {
                var datas = ex.Message;
            }

            return filepath;

        }

        
    }
}
