/*
 * Holds the version strings of a Java class as C# consts, plus one int, SdkType, that is read and
 * written live through JNI. The consts are fixed when each caller is compiled. SdkType reflects
 * whatever the Java static field holds at the moment of each access. The rest of the class lets an
 * instance of the Java class be created or wrapped.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Umeng.Commonsdk.Statistics {
	/// <summary>
	/// <para>统计sdk版本 
	///  </para>
	/// </summary>
	/// <java-name>
	/// com/umeng/commonsdk/statistics/SdkVersion
	/// </java-name>
	[global::Android.Runtime.Register ("com/umeng/commonsdk/statistics/SdkVersion", DoNotGenerateAcw=true)]
	public class SdkVersion : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='SdkVersion']/field[@name='MINI_VERSION']"
		[Register ("MINI_VERSION")]
		public const string MiniVersion = "1";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='SdkVersion']/field[@name='PROTOCOL_VERSION']"
		[Register ("PROTOCOL_VERSION")]
		public const string ProtocolVersion = "1.0.0";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='SdkVersion']/field[@name='SDK_VERSION']"
		[Register ("SDK_VERSION")]
		public const string SDK_VERSION = "9.4.0";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='SdkVersion']/field[@name='SDK_TYPE']"
		[Register ("SDK_TYPE")]
		public static int SdkType {
			// "I" is the JNI signature for int. Both accessors hit the Java static field directly,
			// so a value set here is what Java code reads next, and the reverse.
			get { return _members.StaticFields.GetInt32Value ("SDK_TYPE.I"); }
			set { _members.StaticFields.SetValue ("SDK_TYPE.I", value); }
		}

		/// <summary>
		/// JNI class handle of the Java class from _members, visible only within this assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// These overrides hand the base Java.Lang.Object this binding's member table, Java class
		/// and managed type, all taken from _members.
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
		/// Wraps an existing Java object; transfer states whether this wrapper owns the incoming
		/// reference.
		/// </summary>
		protected SdkVersion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='SdkVersion']/constructor[@name='SdkVersion' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public SdkVersion () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a peer is already bound, Handle is non-zero and the body returns without
			// creating another Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Creates the Java object for the runtime type and binds it with SetHandle, taking
				// over its local reference, before FinishCreateInstance runs the no-argument
				// constructor.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Shared JNI member table that pairs the Java class name with this managed type; SdkType's
		/// key is resolved through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/umeng/commonsdk/statistics/SdkVersion", typeof (SdkVersion));

	}
}
