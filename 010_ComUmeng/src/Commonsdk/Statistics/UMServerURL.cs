/*
 * Exposes a Java class's static string fields as read-write C# properties; none of them is a
 * const. Every get reads the Java field through JNI, and JNIEnv.GetString turns the returned local
 * reference into a managed string. Every set creates a temporary Java string with
 * JNIEnv.NewString, stores it in the field, and deletes the temporary in a finally block. A value
 * set here therefore replaces what Java code reads from that field, and a change made on the Java
 * side shows up on the next get. All properties use keys of the form "NAME.Ljava/lang/String;"
 * through _members.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Umeng.Commonsdk.Statistics {
	/// <java-name>
	/// com/umeng/commonsdk/statistics/UMServerURL
	/// </java-name>
	[global::Android.Runtime.Register ("com/umeng/commonsdk/statistics/UMServerURL", DoNotGenerateAcw=true)]
	public class UMServerURL : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='DEFAULT_URL']"
		[Register ("DEFAULT_URL")]
		public static string? DefaultUrl {
			// GetString takes ownership of the local reference through TransferLocalRef. A Java
			// null in the field comes back as a C# null, which is why the property type is
			// string?.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("DEFAULT_URL.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// NewString makes a local Java string from value. Only the local reference is
				// released in the finally; the field keeps the string it was given.
				IntPtr local_value = JNIEnv.NewString (value);
				// The try ensures the temporary reference is deleted even if storing the field
				// throws.
				try {
					_members.StaticFields.SetValue ("DEFAULT_URL.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='OVERSEA_DEFAULT_URL']"
		[Register ("OVERSEA_DEFAULT_URL")]
		public static string? OverseaDefaultUrl {
			// Same read pattern as DefaultUrl, but keyed to OVERSEA_DEFAULT_URL; each get makes a
			// fresh JNI field read.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("OVERSEA_DEFAULT_URL.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			// Assigning here writes the Java field directly, so any Java code that reads this
			// field afterwards gets the new string.
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("OVERSEA_DEFAULT_URL.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='OVERSEA_SECONDARY_URL']"
		[Register ("OVERSEA_SECONDARY_URL")]
		public static string? OverseaSecondaryUrl {
			// A fresh managed string is built on every read, so repeated gets make repeated JNI
			// calls.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("OVERSEA_SECONDARY_URL.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("OVERSEA_SECONDARY_URL.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		[Register ("PATH_ANALYTICS")]
		public static string? PathAnalytics {
			// The field name before the dot selects the Java field, and Ljava/lang/String; is its
			// JNI type signature. Both must match the Java declaration or the lookup fails.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("PATH_ANALYTICS.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("PATH_ANALYTICS.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		[Register ("PATH_INNER")]
		public static string? PathInner {
			// Reads PATH_INNER live; a value Java code assigned to this field is what this getter
			// returns.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("PATH_INNER.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("PATH_INNER.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='PATH_INNER_CRASH']"
		[Register ("PATH_INNER_CRASH")]
		public static string? PathInnerCrash {
			// Same get and set pattern as the other properties, keyed to PATH_INNER_CRASH.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("PATH_INNER_CRASH.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("PATH_INNER_CRASH.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='PATH_PUSH_LAUNCH']"
		[Register ("PATH_PUSH_LAUNCH")]
		public static string? PathPushLaunch {
			// Live read of PATH_PUSH_LAUNCH; C# keeps no cached copy between reads.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("PATH_PUSH_LAUNCH.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// The temporary Java string exists only for the SetValue call and is removed in
				// the finally that follows.
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("PATH_PUSH_LAUNCH.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='PATH_PUSH_LOG']"
		[Register ("PATH_PUSH_LOG")]
		public static string? PathPushLog {
			// Reads and writes PATH_PUSH_LOG with the same ownership rules: the getter owns and
			// releases the returned reference, and the setter deletes its temporary string.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("PATH_PUSH_LOG.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("PATH_PUSH_LOG.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='PATH_PUSH_REGIST']"
		[Register ("PATH_PUSH_REGIST")]
		public static string? PathPushRegist {
			// Keyed to PATH_PUSH_REGIST; the key's field name must stay spelled exactly as the
			// Java field.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("PATH_PUSH_REGIST.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("PATH_PUSH_REGIST.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		[Register ("PATH_SHARE")]
		public static string? PathShare {
			// PATH_SHARE follows the same pattern, so a set from C# and a later get from C# or
			// Java agree.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("PATH_SHARE.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("PATH_SHARE.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='SECONDARY_URL']"
		[Register ("SECONDARY_URL")]
		public static string? SecondaryUrl {
			// Live read of SECONDARY_URL; like every property here, it makes a JNI call on each
			// access.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("SECONDARY_URL.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("SECONDARY_URL.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/field[@name='ZCFG_PATH']"
		[Register ("ZCFG_PATH")]
		public static string? ZcfgPath {
			// Reads ZCFG_PATH over JNI on each access, with the same null handling as the other
			// string properties.
			get { return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("ZCFG_PATH.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef); }
			set {
				// As in the other setters, NewString creates the local reference that the finally
				// below deletes.
				IntPtr local_value = JNIEnv.NewString (value);
				try {
					_members.StaticFields.SetValue ("ZCFG_PATH.Ljava/lang/String;", new JniObjectReference (local_value));
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// JNI class handle of the Java class, taken from _members and visible only within this
		/// assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// These overrides give the base Java.Lang.Object this type's member table, Java class
		/// handle and managed type, all taken from _members.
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
		/// Wraps an existing Java object, with transfer deciding who owns the incoming reference.
		/// </summary>
		protected UMServerURL (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.umeng.commonsdk.statistics']/class[@name='UMServerURL']/constructor[@name='UMServerURL' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public UMServerURL () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the peer is already bound, so no further Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Creates the Java object for the runtime type, binds it with SetHandle, taking
				// over the local reference, and then runs the Java no-argument constructor.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// The member table that every string property key above is resolved through, pairing the
		/// Java class name with UMServerURL.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/umeng/commonsdk/statistics/UMServerURL", typeof (UMServerURL));

	}
}
