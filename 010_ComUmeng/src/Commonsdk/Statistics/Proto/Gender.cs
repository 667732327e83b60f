/*
 * Wraps a three-constant Java enum so C# code can fetch its constants, convert them to and from an
 * int or a name, and list them all. Each static member reads an enum static field, or calls a
 * static method, through _members. It then wraps the returned local reference as a Gender with
 * TransferLocalRef. The class is sealed and its constructor is internal, so callers get Gender
 * values from these members and do not create them. Value is the only instance call, and it runs
 * getValue on the Java object that this wrapper holds.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Umeng.Commonsdk.Statistics.Proto {
	/// <java-name>
	/// com/umeng/commonsdk/statistics/proto/Gender
	/// </java-name>
	[global::Android.Runtime.Register ("com/umeng/commonsdk/statistics/proto/Gender", DoNotGenerateAcw=true)]
	public sealed class Gender : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics.proto']/class[@name='Gender']/field[@name='FEMALE']"
		[Register ("FEMALE")]
		public static global::Com.Umeng.Commonsdk.Statistics.Proto.Gender Female {
			// Reads the FEMALE static field. The part of the key after the dot is the JNI
			// signature of the field's type, here the enum class itself. GetObject turns the
			// reference into a Gender.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Umeng.Commonsdk.Statistics.Proto.Gender> (_members.StaticFields.GetObjectValue ("FEMALE.Lcom/umeng/commonsdk/statistics/proto/Gender;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics.proto']/class[@name='Gender']/field[@name='MALE']"
		[Register ("MALE")]
		public static global::Com.Umeng.Commonsdk.Statistics.Proto.Gender Male {
			// The same lookup as Female; only the field name before the dot differs.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Umeng.Commonsdk.Statistics.Proto.Gender> (_members.StaticFields.GetObjectValue ("MALE.Lcom/umeng/commonsdk/statistics/proto/Gender;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("UNKNOWN")]
		public static global::Com.Umeng.Commonsdk.Statistics.Proto.Gender Unknown {
			get {
				// Fetched like the other constants. A constant added on the Java side has no C#
				// property until one is written with a matching key.
				return global::Java.Lang.Object.GetObject<global::Com.Umeng.Commonsdk.Statistics.Proto.Gender> (_members.StaticFields.GetObjectValue ("UNKNOWN.Lcom/umeng/commonsdk/statistics/proto/Gender;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// JNI class handle of the Java enum, taken from _members and visible only inside this
		/// assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// These three overrides report this binding's Java class and managed type from _members,
		/// so the base class can tell this wrapper apart from other types.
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
		/// Internal, so only code in this assembly and the runtime can wrap an existing Java enum
		/// object; transfer sets who owns the reference.
		/// </summary>
		internal Gender (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.statistics.proto']/class[@name='Gender']/method[@name='findByValue' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("findByValue", "(I)Lcom/umeng/commonsdk/statistics/proto/Gender;", "")]
		public static unsafe global::Com.Umeng.Commonsdk.Statistics.Proto.Gender FindByValue (int p0)
		{
			// p0 travels as the single int argument in a stack slot. The Java findByValue chooses
			// the matching constant, and its reference is wrapped as Gender with ownership taken
			// over.
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			try {
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("findByValue.(I)Lcom/umeng/commonsdk/statistics/proto/Gender;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Umeng.Commonsdk.Statistics.Proto.Gender> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		public unsafe int Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.statistics.proto']/class[@name='Gender']/method[@name='getValue' and count(parameter)=0]"
			[Register ("getValue", "()I", "")]
			get {
				// __id pairs the method name with its JNI signature. InvokeAbstractInt32Method
				// calls getValue through a virtual JNI call on this object, returning the int the
				// Java constant reports.
				const string __id = "getValue.()I";
				try {
					int __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.umeng.commonsdk.statistics.proto']/class[@name='Gender']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/umeng/commonsdk/statistics/proto/Gender;", "")]
		public static unsafe global::Com.Umeng.Commonsdk.Statistics.Proto.Gender ValueOf (string? p0)
		{
			// NewString copies the C# name into a new local Java string, which the finally deletes
			// whether or not the call throws. Java's enum valueOf matches the exact constant name,
			// so "FEMALE" finds a constant while "Female" makes Java throw, and that throw
			// surfaces here as an exception.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_p0);
			try {
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/umeng/commonsdk/statistics/proto/Gender;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Umeng.Commonsdk.Statistics.Proto.Gender> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("values", "()[Lcom/umeng/commonsdk/statistics/proto/Gender;", "")]
		public static unsafe global::Com.Umeng.Commonsdk.Statistics.Proto.Gender[] Values ()
		{
			try {
				// The Java values() returns every constant in declaration order. JNIEnv.GetArray
				// copies that array into a Gender[], using typeof(Gender) as the element type, and
				// TransferLocalRef releases the Java array's local reference.
				return (global::Com.Umeng.Commonsdk.Statistics.Proto.Gender[]) global::Android.Runtime.JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/umeng/commonsdk/statistics/proto/Gender;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Umeng.Commonsdk.Statistics.Proto.Gender));
			} finally {
			}
		}

		/// <summary>
		/// The single JNI member table for this type, which pairs the Java enum class with Gender;
		/// every key string above is resolved through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/umeng/commonsdk/statistics/proto/Gender", typeof (Gender));

	}
}
