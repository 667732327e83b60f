using Android.Runtime;

namespace Com.Umeng.Commonsdk.Framework
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']"
	[global::Android.Runtime.Register("com/umeng/commonsdk/framework/UMLogDataProtocol", "", "Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker")]
	public interface IUMLogDataProtocol : global::Android.Runtime.IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']/method[@name='removeCacheData' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[global::Android.Runtime.Register("removeCacheData", "(Ljava/lang/Object;)V", "GetRemoveCacheData_Ljava_lang_Object_Handler:Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void RemoveCacheData(global::Java.Lang.Object? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']/method[@name='setupReportData' and count(parameter)=1 and parameter[1][@type='long']]"
		[global::Android.Runtime.Register("setupReportData", "(J)Lorg/json/JSONObject;", "GetSetupReportData_JHandler:Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		global::Org.Json.JSONObject? SetupReportData(long p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.framework']/interface[@name='UMLogDataProtocol']/method[@name='workEvent' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register("workEvent", "(Ljava/lang/Object;I)V", "GetWorkEvent_Ljava_lang_Object_IHandler:Com.Umeng.Commonsdk.Framework.IUMLogDataProtocolInvoker, EvroTro.Jar.Umeng.CommonSDK")]
		void WorkEvent(global::Java.Lang.Object? p0, int p1);
	}
}
