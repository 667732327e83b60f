using Android.Runtime;

namespace Com.Umeng.Commonsdk.Utils
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.utils']/interface[@name='onMessageSendListener']"
	[global::Android.Runtime.Register("com/umeng/commonsdk/utils/onMessageSendListener", "", "Com.Umeng.Commonsdk.Utils.IOnMessageSendListenerInvoker")]
	public interface IOnMessageSendListener : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.utils']/interface[@name='onMessageSendListener']/method[@name='onMessageSend' and count(parameter)=0]"
		[global::Android.Runtime.Register("onMessageSend", "()V", "GetOnMessageSendHandler:Com.Umeng.Commonsdk.Utils.IOnMessageSendListenerInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void OnMessageSend();
	}
}
