using Android.Runtime;

namespace Com.Umeng.Commonsdk.Listener
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.listener']/interface[@name='OnGetOaidListener']"
	[global::Android.Runtime.Register("com/umeng/commonsdk/listener/OnGetOaidListener", "", "Com.Umeng.Commonsdk.Listener.IOnGetOaidListenerInvoker")]
	public interface IOnGetOaidListener : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.listener']/interface[@name='OnGetOaidListener']/method[@name='onGetOaid' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register("onGetOaid", "(Ljava/lang/String;)V", "GetOnGetOaid_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Listener.IOnGetOaidListenerInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void OnGetOaid(string? p0);
	}
}
