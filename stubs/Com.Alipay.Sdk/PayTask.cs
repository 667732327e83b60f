// Stand-in for the Alipay SDK Android binding (Com.Alipay.Sdk.App.PayTask). Every payment answers what the
// SDK answers when the user cancels: resultStatus 6001, in the "resultStatus={…};memo={…};result={…}" form.
using System.Collections.Generic;
using Android.App;

namespace Com.Alipay.Sdk.App
{
    public class PayTask : Java.Lang.Object
    {
        public const string CancelledResult = "resultStatus={6001};memo={用户中途取消};result={}";

        static readonly List<string> orders = new List<string>();

        public PayTask(Activity activity)
        {
            Activity = activity;
        }

        public Activity Activity { get; }

        // Not in the SDK: every order string given to Pay, in order.
        public static IReadOnlyList<string> Orders { get { lock (orders) { return orders.ToArray(); } } }

        public string Version => "15.8.00";

        public string Pay(string orderInfo, bool isShowPayLoading)
        {
            lock (orders)
            {
                orders.Add(orderInfo);
            }
            return CancelledResult;
        }

        public IDictionary<string, string> PayV2(string orderInfo, bool isShowPayLoading)
        {
            lock (orders)
            {
                orders.Add(orderInfo);
            }
            return new Dictionary<string, string> { ["resultStatus"] = "6001", ["memo"] = "用户中途取消", ["result"] = string.Empty };
        }
    }
}
