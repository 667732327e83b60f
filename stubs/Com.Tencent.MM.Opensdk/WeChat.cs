// Stand-in for the WeChat open SDK Android binding (Com.Tencent.MM.Opensdk.*). WeChat counts as installed.
// SendReq answers the way WeChat does, by starting the app's own entry activity with the answer in the intent
// (on a thread-pool thread, as the app switch back would): SendAuth.Req → <package>.wxapi.WXEntryActivity
// with a SendAuth.Resp (errCode 0, a fresh code, or SignedInPerson's own when a test names the person signed in
// to WeChat); SendMessageToWX.Req → WXEntryActivity with errCode 0;
// PayReq → <package>.wxapi.WXPayEntryActivity with a PayResp errCode -2 (cancelled). HandleIntent reads the
// answer back and calls the handler's OnResp. No payment ever succeeds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Com.Tencent.MM.Opensdk.Modelbase;
using Com.Tencent.MM.Opensdk.Modelmsg;
using Com.Tencent.MM.Opensdk.Modelpay;

namespace Com.Tencent.MM.Opensdk.Modelbase
{
    public abstract class BaseReq : Java.Lang.Object
    {
        public string Transaction { get; set; }
        public string OpenId { get; set; }
        public abstract int Type { get; }
    }

    public abstract class BaseResp : Java.Lang.Object
    {
        public int errCode;
        public string ErrStr { get; set; }
        public string Transaction { get; set; }
        public string OpenId { get; set; }
        public abstract int Type { get; }

        public static class ErrCode
        {
            public const int ErrOk = 0;
            public const int ErrComm = -1;
            public const int ErrUserCancel = -2;
            public const int ErrSentFailed = -3;
            public const int ErrAuthDenied = -4;
            public const int ErrUnsupport = -5;
        }
    }

    public static class ConstantsAPI
    {
        public const int CommandSendauth = 1;
        public const int CommandSendmessageToWx = 2;
        public const int CommandShowmessageFromWx = 4;
        public const int CommandPayByWx = 5;
    }
}

namespace Com.Tencent.MM.Opensdk.Modelmsg
{
    public sealed class SendAuth
    {
        public class Req : BaseReq
        {
            public string Scope { get; set; }
            public string State { get; set; }
            public override int Type => ConstantsAPI.CommandSendauth;
        }

        public class Resp : BaseResp
        {
            public string Code { get; set; }
            public string State { get; set; }
            public string Lang { get; set; }
            public string Country { get; set; }
            public override int Type => ConstantsAPI.CommandSendauth;
        }
    }

    public sealed class SendMessageToWX
    {
        public class Req : BaseReq
        {
            public const int WXSceneSession = 0;
            public const int WXSceneTimeline = 1;
            public const int WXSceneFavorite = 2;

            public WXMediaMessage Message { get; set; }
            public int Scene { get; set; }
            public override int Type => ConstantsAPI.CommandSendmessageToWx;
        }

        public class Resp : BaseResp
        {
            public override int Type => ConstantsAPI.CommandSendmessageToWx;
        }
    }

    public sealed class ShowMessageFromWX
    {
        public class Req : BaseReq
        {
            public WXMediaMessage Message { get; set; }
            public string Lang { get; set; }
            public string Country { get; set; }
            public override int Type => ConstantsAPI.CommandShowmessageFromWx;
        }
    }

    public class WXMediaMessage : Java.Lang.Object
    {
        public interface IMediaObject : IJavaObject
        {
        }

        public IMediaObject mediaObject;

        public WXMediaMessage()
        {
        }

        public WXMediaMessage(IMediaObject mediaObject)
        {
            this.mediaObject = mediaObject;
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public byte[] ThumbData { get; set; }
    }

    public class WXImageObject : Java.Lang.Object, WXMediaMessage.IMediaObject
    {
        public WXImageObject()
        {
        }

        public WXImageObject(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
        public string ImagePath { get; set; }
    }

    public class WXWebpageObject : Java.Lang.Object, WXMediaMessage.IMediaObject
    {
        public WXWebpageObject()
        {
        }

        public WXWebpageObject(string url)
        {
            WebpageUrl = url;
        }

        public string WebpageUrl { get; set; }
    }
}

namespace Com.Tencent.MM.Opensdk.Modelpay
{
    public class PayReq : BaseReq
    {
        public string AppId { get; set; }
        public string PartnerId { get; set; }
        public string PrepayId { get; set; }
        public string PackageValue { get; set; }
        public string NonceStr { get; set; }
        public string TimeStamp { get; set; }
        public string Sign { get; set; }
        public string ExtData { get; set; }
        public override int Type => ConstantsAPI.CommandPayByWx;
    }

    public class PayResp : BaseResp
    {
        public string PrepayId { get; set; }
        public string ReturnKey { get; set; }
        public string ExtData { get; set; }
        public override int Type => ConstantsAPI.CommandPayByWx;
    }
}

namespace Com.Tencent.MM.Opensdk.Openapi
{
    public interface IWXAPIEventHandler : IJavaObject
    {
        void OnReq(BaseReq req);
        void OnResp(BaseResp resp);
    }

    public interface IWXAPI : IJavaObject
    {
        bool IsWXAppInstalled { get; }
        int WXAppSupportAPI { get; }
        bool RegisterApp(string appId);
        void UnregisterApp();
        bool SendReq(BaseReq req);
        bool HandleIntent(Intent intent, IWXAPIEventHandler handler);
        void Detach();
    }

    public static class WXAPIFactory
    {
        static readonly List<BaseReq> sent = new List<BaseReq>();

        // Not in the SDK: every request sent, in order.
        public static IReadOnlyList<BaseReq> SentRequests { get { lock (sent) { return sent.ToArray(); } } }

        // Not in the SDK: the person signed in to WeChat on this phone; each sign-in answers a code the server
        // knows as that person's. Null: every sign-in is a new person (a fresh code).
        public static string SignedInPerson { get; set; }

        /// <summary>
        /// The checkSignature argument is ignored here; in the SDK, passing true makes the API
        /// check the installed WeChat app's signature before it talks to it.
        /// </summary>
        public static IWXAPI CreateWXAPI(Context context, string appId, bool checkSignature) => new WXApiStandIn(context, appId);

        internal static void Record(BaseReq req)
        {
            lock (sent)
            {
                sent.Add(req);
            }
        }
    }

    sealed class WXApiStandIn : Java.Lang.Object, IWXAPI
    {
        const string CommandKey = "_wxapi_command_type";
        const string ErrCodeKey = "_wxapi_baseresp_errcode";
        const string ErrStrKey = "_wxapi_baseresp_errstr";
        const string TransactionKey = "_wxapi_baseresp_transaction";
        const string CodeKey = "_wxapi_sendauth_resp_token";
        const string StateKey = "_wxapi_sendauth_resp_state";
        const string PrepayIdKey = "_wxapi_payresp_prepayid";

        readonly Context context;
        string appId;

        public WXApiStandIn(Context context, string appId)
        {
            this.context = context;
            this.appId = appId;
        }

        public bool IsWXAppInstalled => true;
        /// <summary>
        /// This is a fixed number in this stub, whereas the SDK reads the supported API level from
        /// the WeChat app that is actually installed.
        /// </summary>
        public int WXAppSupportAPI => 0x27000D00;

        public bool RegisterApp(string appId)
        {
            this.appId = appId;
            return true;
        }

        public void UnregisterApp()
        {
        }

        public void Detach()
        {
        }

        public bool SendReq(BaseReq req)
        {
            if (req == null)
            {
                return false;
            }
            WXAPIFactory.Record(req);
            var answer = new Intent();
            answer.PutExtra(CommandKey, req.Type);
            answer.PutExtra(TransactionKey, req.Transaction ?? string.Empty);
            string entry;
            switch (req)
            {
                case SendAuth.Req auth:
                    entry = "WXEntryActivity";
                    answer.PutExtra(ErrCodeKey, BaseResp.ErrCode.ErrOk);
                    // With SignedInPerson set, every sign-in answers the same code, so the server
                    // sees the same person each time; WeChat itself issues a new code on each
                    // sign-in, even for the same person.
                    answer.PutExtra(CodeKey, WXAPIFactory.SignedInPerson ?? Guid.NewGuid().ToString("N"));
                    answer.PutExtra(StateKey, auth.State ?? string.Empty);
                    break;
                case PayReq pay:
                    entry = "WXPayEntryActivity";
                    answer.PutExtra(ErrCodeKey, BaseResp.ErrCode.ErrUserCancel);
                    answer.PutExtra(ErrStrKey, "cancelled");
                    answer.PutExtra(PrepayIdKey, pay.PrepayId ?? string.Empty);
                    break;
                case SendMessageToWX.Req _:
                    entry = "WXEntryActivity";
                    answer.PutExtra(ErrCodeKey, BaseResp.ErrCode.ErrOk);
                    break;
                default:
                    return false;
            }
            var activity = FindEntryActivity(entry);
            if (activity == null)
            {
                return true;
            }
            answer.ComponentType = activity;
            Task.Run(() => (context ?? Application.Context).StartActivity(answer));
            return true;
        }

        public bool HandleIntent(Intent intent, IWXAPIEventHandler handler)
        {
            if (intent == null || handler == null || !intent.HasExtra(CommandKey))
            {
                return false;
            }
            BaseResp resp;
            // Only answers written by SendReq are read back, so OnReq is never called here; the
            // SDK also passes requests coming from WeChat, such as ShowMessageFromWX, to the
            // handler's OnReq.
            switch (intent.GetIntExtra(CommandKey, 0))
            {
                case ConstantsAPI.CommandSendauth:
                    resp = new SendAuth.Resp { Code = intent.GetStringExtra(CodeKey), State = intent.GetStringExtra(StateKey) };
                    break;
                case ConstantsAPI.CommandSendmessageToWx:
                    resp = new SendMessageToWX.Resp();
                    break;
                case ConstantsAPI.CommandPayByWx:
                    resp = new PayResp { PrepayId = intent.GetStringExtra(PrepayIdKey) };
                    break;
                default:
                    return false;
            }
            resp.errCode = intent.GetIntExtra(ErrCodeKey, BaseResp.ErrCode.ErrComm);
            resp.ErrStr = intent.GetStringExtra(ErrStrKey);
            resp.Transaction = intent.GetStringExtra(TransactionKey);
            handler.OnResp(resp);
            return true;
        }

        // The app's activity registered as <package>.wxapi.<name> (by [Activity(Name = …)], else by class name).
        static Type FindEntryActivity(string name)
        {
            var candidates = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null).ToArray();
                    }
                })
                .Where(t => typeof(Activity).IsAssignableFrom(t) && typeof(IWXAPIEventHandler).IsAssignableFrom(t) && !t.IsAbstract)
                .ToList();
            return candidates.FirstOrDefault(t => ((ActivityAttribute)Attribute.GetCustomAttribute(t, typeof(ActivityAttribute)))?.Name?.EndsWith(".wxapi." + name, StringComparison.OrdinalIgnoreCase) == true)
                ?? candidates.FirstOrDefault(t => t.Name == name);
        }
    }
}
