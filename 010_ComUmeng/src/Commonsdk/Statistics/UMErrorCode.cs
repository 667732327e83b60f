/*
 * Lists a Java class's integer result codes as C# consts: EUmBeOk is 0, and the others are 101,
 * 110 to 114, and 120 to 121. Because they are consts, callers compare results against numbers
 * fixed at compile time, and using them makes no JNI call. For example, a returned 112 equals
 * EUmBeDeflateFailed, and 121 equals EUmBeEmptyUrlPath. The remaining members let an instance of
 * the Java class be created or wrapped.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Umeng.Commonsdk.Statistics {
	/// <java-name>
	/// com/umeng/commonsdk/statistics/UMErrorCode
	/// </java-name>
	[global::Android.Runtime.Register ("com/umeng/commonsdk/statistics/UMErrorCode", DoNotGenerateAcw=true)]
	public class UMErrorCode : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_CREATE_FAILED']"
		[Register ("E_UM_BE_CREATE_FAILED")]
		public const int EUmBeCreateFailed = 111;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_DEFLATE_FAILED']"
		[Register ("E_UM_BE_DEFLATE_FAILED")]
		public const int EUmBeDeflateFailed = 112;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_EMPTY_URL_PATH']"
		[Register ("E_UM_BE_EMPTY_URL_PATH")]
		public const int EUmBeEmptyUrlPath = 121;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_FILE_OVERSIZE']"
		[Register ("E_UM_BE_FILE_OVERSIZE")]
		public const int EUmBeFileOversize = 114;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_JSON_FAILED']"
		[Register ("E_UM_BE_JSON_FAILED")]
		public const int EUmBeJsonFailed = 110;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_NOT_MAINPROCESS']"
		[Register ("E_UM_BE_NOT_MAINPROCESS")]
		public const int EUmBeNotMainprocess = 120;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_OK']"
		[Register ("E_UM_BE_OK")]
		public const int EUmBeOk = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_RAW_OVERSIZE']"
		[Register ("E_UM_BE_RAW_OVERSIZE")]
		public const int EUmBeRawOversize = 113;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/field[@name='E_UM_BE_SAVE_FAILED']"
		[Register ("E_UM_BE_SAVE_FAILED")]
		public const int EUmBeSaveFailed = 101;

		/// <summary>
		/// JNI class handle of the Java class, taken from _members and visible only inside this
		/// assembly; none of the code constants above use it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The base class reads these three overrides to learn this binding's member table, Java
		/// class and managed type. They are hidden from the debugger and the editor.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, with transfer deciding whether this wrapper
		/// takes over the reference.
		/// </summary>
		protected UMErrorCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMErrorCode']/constructor[@name='UMErrorCode' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public UMErrorCode () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Handle that is already non-zero means the peer was bound earlier, so the body
			// stops before making a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// StartCreateInstance is given the runtime type, SetHandle then binds the new
				// reference to this wrapper, and FinishCreateInstance runs the Java no-argument
				// constructor. Keep this order, because the constructor call needs the bound
				// handle.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Single JNI member table for this type, which links the Java class name with UMErrorCode
		/// and serves the constructor and the overrides.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/umeng/commonsdk/statistics/UMErrorCode", typeof (UMErrorCode));

	}
}
