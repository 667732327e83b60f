/*
 * Configures and starts the Umeng analytics SDK as a phone device, using the app key and channel
 * from AppConstants. It then enables encryption, sets a 30-second session continuation window and
 * automatic page tracking, and leaves the SDK's capture of uncaught exceptions off.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Com.Umeng.Analytics;
using Com.Umeng.Commonsdk;
using EvroTro.Interfaces;
using EvroTro.Core;

namespace EvroTro.Droid.DependencyServices
{
	public class UmengAnalytics : IUmengAnalytics
	{
        public void InitializeUmengAnalytics()
        {
            try
            {
                UMConfigure.SetLogEnabled(true);

                // Initialize SDK
                UMConfigure.Init(Android.App.Application.Context, AppConstants.UmengAppKey, AppConstants.UmengChannel, (int)UMConfigure.DevicType.UmDeviceTypePhone, null);

                UMConfigure.SetEncryptEnabled(true);

                // 30000 ms means returning to the app within 30 seconds continues the same session
                // instead of starting a new one.
                MobclickAgent.SetSessionContinueMillis(30000);
                MobclickAgent.SetCatchUncaughtExceptions(false);

                MobclickAgent.SetPageCollectionMode(MobclickAgent.PageMode.Auto);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
	}
}
