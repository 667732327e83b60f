using Android.Runtime;

namespace Com.Umeng.Commonsdk.Statistics.Internal
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.statistics.internal']/interface[@name='UMImprintChangeCallback']"
	[global::Android.Runtime.Register("com/umeng/commonsdk/statistics/internal/UMImprintChangeCallback", "", "Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintChangeCallbackInvoker")]
	public interface IUMImprintChangeCallback : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.statistics.internal']/interface[@name='UMImprintChangeCallback']/method[@name='onImprintValueChanged' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register("onImprintValueChanged", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnImprintValueChanged_Ljava_lang_String_Ljava_lang_String_Handler:Com.Umeng.Commonsdk.Statistics.Internal.IUMImprintChangeCallbackInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void OnImprintValueChanged(string? p0, string? p1);
	}
}
