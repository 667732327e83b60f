/*
 * Starts a payment through the payment SDK on a background thread and passes the parsed outcome,
 * with the product id, to DependencyResult.ProcessAlipayResult. It also reports whether the
 * payment app's package is installed. The class is registered with the Forms dependency service.
 */
using Android.Content;
using Android.Content.PM;
using Com.Alipay.Sdk.App;
using EvroTro.DependencyResult;
using EvroTro.Pages.Alipay;
using EvroTro.Droid.DependencyServices.alipayapi;

[assembly: Xamarin.Forms.Dependency(typeof(EvroTro.Droid.DependencyServices.Alipay))]

namespace EvroTro.Droid.DependencyServices
{
    public class Alipay : IAlipay
    {
        public Alipay()
        {
        }

        public void AlipayPay2(string alipayRequestInfo, string productId)
        {
            // A separate thread keeps the caller free while PayTask.Pay waits for the payment to
            // finish.
            new System.Threading.Thread(() =>
            {
                Pay2(alipayRequestInfo, productId);

            }).Start();
        }

        private void Pay2(string alipayRequestInfo, string productId)
        {
            EvroTro.DependencyResult.DependencyResult dr = new EvroTro.DependencyResult.DependencyResult();

            var activity = Xamarin.Forms.Forms.Context;

            // Without a context there is no activity to host the payment, so nothing is processed
            // and no result is reported.
            if (activity == null)
            {
                return;
            }

            PayResult result = new PayResult(new PayTask((Android.App.Activity)activity).Pay(alipayRequestInfo, true));

            string resultInfo = result.getResult();

            string resultStatus = result.getResultStatus();

            dr.ProcessAlipayResult(resultStatus, productId, resultInfo);
        }

        public bool CheckAlipayInstalled()
        {
            try
            {
                // GetPackageInfo throws NameNotFoundException when the package is absent, so
                // reaching the return means it is installed.
                var info = Android.App.Application.Context.PackageManager.GetPackageInfo("com.eg.android.AlipayGphone", PackageInfoFlags.Activities);
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            }
        }
    }
}
