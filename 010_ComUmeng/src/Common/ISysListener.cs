using Android.Runtime;

namespace Com.Umeng.Common
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.common']/interface[@name='ISysListener']"
	[global::Android.Runtime.Register("com/umeng/common/ISysListener", "", "Com.Umeng.Common.ISysListenerInvoker")]
	public interface ISysListener : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.common']/interface[@name='ISysListener']/method[@name='onAppPause' and count(parameter)=0]"
		[global::Android.Runtime.Register("onAppPause", "()V", "GetOnAppPauseHandler:Com.Umeng.Common.ISysListenerInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void OnAppPause();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.common']/interface[@name='ISysListener']/method[@name='onAppResume' and count(parameter)=0]"
		[global::Android.Runtime.Register("onAppResume", "()V", "GetOnAppResumeHandler:Com.Umeng.Common.ISysListenerInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void OnAppResume();
	}
}
