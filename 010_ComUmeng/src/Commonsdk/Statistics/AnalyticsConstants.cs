/*
 * Exposes a Java class's static settings to C#. String constants become C# consts, while the
 * string list, the flags and the device type are read and written live through JNI on the Java
 * static fields and methods. All JNI access goes through the shared _members table, keyed by
 * "NAME.signature" strings, so each key must match its Java field or method exactly. Getters hand
 * each returned local reference to a wrapper with TransferLocalRef. Setters create a temporary
 * local reference, store it, and release it in a finally block.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Umeng.Commonsdk.Statistics {
	/// <java-name>
	/// com/umeng/commonsdk/statistics/AnalyticsConstants
	/// </java-name>
	[global::Android.Runtime.Register ("com/umeng/commonsdk/statistics/AnalyticsConstants", DoNotGenerateAcw=true)]
	public class AnalyticsConstants : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='AnalyticsConstants']/field[@name='APPLOG_URL_LIST']"
		[Register ("APPLOG_URL_LIST")]
		public static global::System.Collections.Generic.IList<string>? ApplogUrlList {
			// Each read fetches the Java String[] currently held in the field and wraps it as a
			// list. TransferLocalRef gives the wrapper ownership of the local reference, so no
			// explicit delete is needed here.
			get { return global::Android.Runtime.JavaArray<string>.FromJniHandle (_members.StaticFields.GetObjectValue ("APPLOG_URL_LIST.[Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// ToLocalJniHandle builds a local Java array reference from the managed list. The
				// finally deletes it after the store, even when SetValue throws, so repeated
				// assignments do not use up the local reference table.
				global::System.IntPtr local_value = global::Android.Runtime.JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("APPLOG_URL_LIST.[Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// As a C# const, this value is compiled into every caller instead of being read over JNI,
		/// so it cannot follow a different Java value at run time.
		/// </summary>
		[Register ("CFG_FIELD_KEY")]
		public const string CfgFieldKey = "cfgfd";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='AnalyticsConstants']/field[@name='CHECK_DEVICE']"
		[Register ("CHECK_DEVICE")]
		public static bool CheckDevice {
			// "Z" is the JNI signature for boolean. Both accessors go straight to the Java static
			// field, so Java code sees a value set here on its next read.
			get { return _members.StaticFields.GetBooleanValue ("CHECK_DEVICE.Z"); }
			set { _members.StaticFields.SetValue ("CHECK_DEVICE.Z", value); }
		}

		[Register ("LOG_TAG")]
		public const string LogTag = "MobclickAgent";

		[Register ("OS")]
		public const string Os = "Android";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='AnalyticsConstants']/field[@name='SUB_PROCESS_EVENT']"
		[Register ("SUB_PROCESS_EVENT")]
		public static bool SubProcessEvent {
			// Same live boolean field access as CheckDevice; the text before the dot in the key
			// picks the Java field and must stay in step with it.
			get { return _members.StaticFields.GetBooleanValue ("SUB_PROCESS_EVENT.Z"); }
			set { _members.StaticFields.SetValue ("SUB_PROCESS_EVENT.Z", value); }
		}

		[Register ("SDK_TYPE")]
		public const string SdkType = "Android";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='AnalyticsConstants']/field[@name='UM_DEBUG']"
		[Register ("UM_DEBUG")]
		public static bool UmDebug {
			// Only a getter is bound, so C# code can read this flag over JNI but has no property
			// through which to assign it.
			get { return _members.StaticFields.GetBooleanValue ("UM_DEBUG.Z"); }
		}

		[Register ("ZERO_RESPONSE_FLAG")]
		public const string ZeroResponseFlag = "iscfg";

		/// <summary>
		/// JNI class handle of the Java class, taken from _members; being internal, it is visible
		/// to code in this assembly only.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// JniPeerMembers, ThresholdClass and ThresholdType all return data from _members. The base
		/// Java.Lang.Object uses them to tell this binding type apart from managed subclasses. They
		/// are hidden from the debugger and the editor.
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
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the reference behind javaReference.
		/// </summary>
		protected AnalyticsConstants (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='AnalyticsConstants']/constructor[@name='AnalyticsConstants' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public AnalyticsConstants () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer was already bound before this body ran, so
			// creating a second Java object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// StartCreateInstance is given GetType(), the runtime type, so a managed subclass
				// gets its own Java type. SetHandle binds the new reference, taking over the local
				// reference, before FinishCreateInstance runs the Java no-argument constructor.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		public static unsafe int DeviceType {
			[Register ("getDeviceType", "()I", "")]
			get { return _members.StaticMethods.InvokeInt32Method ("getDeviceType.()I", null); }
			[Register ("setDeviceType", "(I)V", "")]
			set {
				// A one-slot argument buffer on the stack carries the int to the static
				// setDeviceType(int); the getter calls getDeviceType() without arguments. The
				// stack buffer is why the property is unsafe, and it needs no freeing.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.StaticMethods.InvokeVoidMethod ("setDeviceType.(I)V", __args);
			}
		}

		/// <summary>
		/// Created once for the type, this pairs the Java class name with the managed type; every
		/// field and method key above is looked up through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/umeng/commonsdk/statistics/AnalyticsConstants", typeof (AnalyticsConstants));

	}
}
