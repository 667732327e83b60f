/*
 * Holds the WeChat app id used to create SDK instances, helpers that format values for WeChat
 * payment requests, and the activity the SDK opens with payment results. WXPayUtil.productId is
 * shared static state: Weixin.WeixinPay sets it before a payment starts and it is read when the
 * result comes back, so only one payment can be tracked at a time. The activity hands each
 * response's error code and that product id to DependencyResult, then finishes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using EvroTro.DependencyResult;
using Com.Tencent.MM.Opensdk.Modelbase;
using Com.Tencent.MM.Opensdk.Openapi;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace EvroTro.Droid.wxapi
{
    public class WXConfig
    {
        public static string APPID => "" + "YOUR_WECHAT_APP_ID";
    }

    public class WXPayUtil
    {
        public static string productId { get; set; }
        public WXPayUtil()
        {
        }
        /// <summary>
        /// Returns the MD5 digest of the UTF-8 bytes as 32 upper-case hex characters, two per byte,
        /// so byte 0xAB becomes "AB".
        /// </summary>
        public static string genMD5Str(string str)
        {
            var md5 = MD5.Create();
            var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Sixteen bytes from the cryptographic random generator give a 32-character upper-case hex
        /// nonce.
        /// </summary>
        public static string genNonceStr()
        {
            var bytes = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Seconds since the Unix epoch in UTC as a decimal string; Convert.ToInt64 rounds the
        /// fractional seconds to the nearest whole value.
        /// </summary>
        public static string genTimeStamp()
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalSeconds).ToString();
        }
    }


    [Activity(Label = "WXPayEntryActivity", Name = "com.calvalin.ulingo.wxapi.WXPayEntryActivity", Exported = true, LaunchMode = LaunchMode.SingleTop)]
    public class WXPayEntryActivity : Activity, IWXAPIEventHandler
    {
        private IWXAPI mWeixinAPI;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mWeixinAPI = WXAPIFactory.CreateWXAPI(this, WXConfig.APPID, true);
            mWeixinAPI.HandleIntent(Intent, this);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            Intent = intent;
            mWeixinAPI.HandleIntent(Intent, this);
        }

        public void OnReq(BaseReq baseReq)
        {
        }

        public void OnResp(BaseResp baseResp)
        {

            // The raw error code is passed on for every response, success or failure, together
            // with the stored product id.
            new DependencyResult.DependencyResult().WXPayResult(baseResp.errCode, WXPayUtil.productId);

            Finish();
        }
    }
}
