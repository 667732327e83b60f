/*
 * Implements IWeixin with one WeChat SDK handle, created from the current Forms context and
 * registered under WXConfig.APPID. It sends login, image share, link share and payment requests to
 * WeChat. Results do not come back as return values: they arrive later in WXEntryActivity and
 * WXPayEntryActivity. A payment also sets WXPayUtil.productId, so the payment result handler can
 * report which product was bought.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using EvroTro.Droid.wxapi;
using EvroTro.Pages.WeChat;
using EvroTro.Services.Network.Models;
using Com.Tencent.MM.Opensdk.Modelmsg;
using Com.Tencent.MM.Opensdk.Modelpay;
using Com.Tencent.MM.Opensdk.Modelbase;
using Com.Tencent.MM.Opensdk.Openapi;
using Java.IO;
using System;
using System.IO;
using Xamarin.Forms;
using Android.Widget;
using EvroTro.Core;
using Android.Media;
using Android.Content;
using EvroTro.DependencyResult;
using System.Threading;

namespace EvroTro.Droid.WXApi
{
    public class Weixin : IWeixin
    {
        IWXAPI mWxApi;
        public Weixin()
        {
            InitWeiXin();
        }
        public void InitWeiXin()
        {
            // Without a context the SDK handle cannot be created, so creation and registration are
            // both skipped.
            Context context = Forms.Context;
            if (context == null)
            {
                return;
            }
            // The handle is created only once; later calls only register again with the same app
            // id.
            if (mWxApi == null)
            {
                mWxApi = WXAPIFactory.CreateWXAPI(context, WXConfig.APPID, true);
            }
            mWxApi.RegisterApp(WXConfig.APPID);
        }

        public bool CheckWeChatInstalled()
        {
            if(mWxApi.IsWXAppInstalled)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Login()
        {
            if (mWxApi != null)
            {
                // Scope snsapi_userinfo asks for access to the user's profile, and WeChat sends
                // the state string back with the response. The login code itself is received by
                // WXEntryActivity.OnResp.
                SendAuth.Req req = new SendAuth.Req();
                req.Scope = "snsapi_userinfo";
                req.State = "wechat_sdk_demo";
                mWxApi.SendReq(req);
            }
        }

        public void ImageShare(string type)
        {
            CheckWeChatInstalled();
            // Reads the screenshot saved in the Pictures folder under the capture file name taken
            // from IScreenCapture_Android.
            string filePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), IScreenCapture_Android.CaptureFileName);

            Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
            // InSampleSize 2 decodes at half width and half height, so a 1080x1920 capture loads
            // as 540x960.
            options.InSampleSize = 2;

            Bitmap bmp = Android.Graphics.BitmapFactory.DecodeFile(filePath, options);
            WXImageObject imgObj = new WXImageObject(bmp);

            WXMediaMessage msg = new WXMediaMessage();
            msg.mediaObject = imgObj;

            // The thumbnail is a separate 120x150 scaled copy of the decoded bitmap.
            Bitmap thumbBmp = Bitmap.CreateScaledBitmap(bmp, 120, 150, true);
            bmp.Recycle();

            using (MemoryStream outStream = new MemoryStream())
            {
                thumbBmp.Compress(Bitmap.CompressFormat.Png, 100, outStream);
            }


            SendMessageToWX.Req req = new SendMessageToWX.Req();
            // The transaction id is "img" followed by the local time formatted as yyyyMMddhhmmss.
            req.Transaction = buildTransaction("img");
            req.Message = msg;

            // Only "chat" and "moment" set a scene; any other value leaves the request's default
            // scene.
            if (type.Equals("chat"))
            {
                req.Scene = SendMessageToWX.Req.WXSceneSession;
            }
            else if (type.Equals("moment"))
            {
                req.Scene = SendMessageToWX.Req.WXSceneTimeline;
            }
            mWxApi.SendReq(req);
            // Blocks the calling thread for one second after the request is sent.
            Thread.Sleep(1000);
        }

        public String buildTransaction(string type)
        {
            // A null type gives only the timestamp; hh is the hour on a 12-hour clock, so the
            // digits carry no AM/PM mark.
            return (type == null) ? DateTime.Now.ToString("yyyyMMddhhmmss") : type + DateTime.Now.ToString("yyyyMMddhhmmss");
        }

        public void LinkShare(string type, string link, string shareText)
        {
            WXWebpageObject webpageObj = new WXWebpageObject();
            webpageObj.WebpageUrl = link;
            WXMediaMessage msg = new WXMediaMessage(webpageObj);
            // The title is fixed, and the description puts a fixed phrase in front of the caller's
            // shareText.
            msg.Title = "听听语聆果";
            msg.Description = "来听听我说 "+ shareText;
            Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
            options.InSampleSize = 2;

            SendMessageToWX.Req req = new SendMessageToWX.Req();
            req.Transaction = buildTransaction("webpage");
            req.Message = msg;
            // Same scene rule as in ImageShare: only "chat" and "moment" select a scene.
            if (type.Equals("chat"))
            {
                req.Scene = SendMessageToWX.Req.WXSceneSession;
            }
            else if (type.Equals("moment"))
            {
                req.Scene = SendMessageToWX.Req.WXSceneTimeline;
            }
            mWxApi.SendReq(req);
        }

        public void WeixinPay(WechatPayInfoModel payInfo, string productId)
        {
            // Set before sending, because WXPayEntryActivity reads it when the payment result
            // comes back.
            wxapi.WXPayUtil.productId = productId;
            PayReq request = new PayReq();
            request.AppId = WXConfig.APPID;
            request.PartnerId = payInfo.partner_id;
            request.PrepayId = payInfo.prepay_id;
            // PackageValue is the constant "Sign=WXPay"; partner id, prepay id, nonce, timestamp
            // and sign are copied unchanged from payInfo.
            request.PackageValue = "Sign=WXPay";
            request.NonceStr = payInfo.nonce_str;
            request.TimeStamp = payInfo.timestamp;
            request.Sign = payInfo.sign;
            mWxApi.SendReq(request);
        }
    }
}
