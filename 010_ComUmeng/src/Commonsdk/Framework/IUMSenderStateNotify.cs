using Android.Runtime;

namespace Com.Umeng.Commonsdk.Framework
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']"
	[global::Android.Runtime.Register("com/umeng/commonsdk/framework/UMSenderStateNotify", "", "Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker")]
	public interface IUMSenderStateNotify : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']/method[@name='onConnectionAvailable' and count(parameter)=0]"
		[global::Android.Runtime.Register("onConnectionAvailable", "()V", "GetOnConnectionAvailableHandler:Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void OnConnectionAvailable();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMSenderStateNotify']/method[@name='onSenderIdle' and count(parameter)=0]"
		[global::Android.Runtime.Register("onSenderIdle", "()V", "GetOnSenderIdleHandler:Com.Umeng.Commonsdk.Framework.IUMSenderStateNotifyInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void OnSenderIdle();
	}
}
