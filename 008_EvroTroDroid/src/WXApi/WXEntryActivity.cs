/*
 * Activity that the WeChat SDK opens to deliver results of login and share requests sent by the
 * app. Each intent, whether it arrives at creation or through OnNewIntent on the single-top
 * instance, is passed to the SDK, which calls back OnReq or OnResp. A successful login stores the
 * returned code in AppConstants.WeChatAccessCode, and a successful share is reported through
 * DependencyResult; the activity then finishes.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Com.Tencent.MM.Opensdk.Openapi;
using Com.Tencent.MM.Opensdk.Modelmsg;
using Com.Tencent.MM.Opensdk.Modelbase;
using EvroTro.Core;
using EvroTro.DependencyResult;
using EvroTro.Droid.wxapi;

namespace EvroTro.Droid.WXApi
{
    [Activity(Label = "WXEntryActivity", Name = "com.calvalin.ulingo.wxapi.WXEntryActivity", Exported = true, LaunchMode = LaunchMode.SingleTop)]
    public class WXEntryActivity : Activity, IWXAPIEventHandler
    {
        private IWXAPI mWeixinAPI;
        
        protected override void OnCreate(Bundle  savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mWeixinAPI = WXAPIFactory.CreateWXAPI(this, WXConfig.APPID, true);
            mWeixinAPI.HandleIntent(Intent, this);
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Replacing Intent keeps the activity's current intent in step with the newest result,
            // since single-top reuse would otherwise leave the first one in place.
            Intent = intent;
            mWeixinAPI.HandleIntent(Intent, this);
        }

        public void OnReq(BaseReq baseReq)
        {
            // Requests are matched by the SDK type's full name; only ShowMessageFromWX requests
            // are handled.
            if (baseReq.GetType().ToString().Contains("Com.Tencent.MM.Opensdk.Modelmsg.ShowMessageFromWX"))
            {
                ShowMessage((ShowMessageFromWX.Req)baseReq);
            }
         
        }

        public void OnResp(BaseResp baseResp)
        {
            // errCode 0 means success; any other code leaves the stored access code unchanged.
            if (baseResp.GetType().ToString().Contains("Com.Tencent.MM.Opensdk.Modelmsg.SendAuth"))
            {
                if (baseResp.errCode == 0)
                {
                    AppConstants.WeChatAccessCode = ((SendAuth.Resp)baseResp).Code;
                }
            }

            else if (baseResp.GetType().ToString().Contains("Com.Tencent.MM.Opensdk.Modelmsg.SendMessageToWX"))
            {
                if (baseResp.errCode == 0)
                {
                    DependencyResult.DependencyResult.WeixinLoginResult(AppResources.WeChatSharingSuccess);
                }
            }

            // Finishes after every response, including failures and unmatched types.
            Finish();
        }

        private void ShowMessage(ShowMessageFromWX.Req showReq)
        {
            var wxMsg = showReq.Message;
        }
        
    }
}
