// Stand-in for Android.Runtime (Mono.Android): binding attributes, IJavaObject, JNIEnv and JavaArray over the
// in-process handle table of the Java.Interop stand-in, ResourceIdManager.
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        // The ids of an application's own Resource class are final already; there is nothing to update.
        public static void UpdateIdValues()
        {
        }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public static class JNIEnv
    {
        /// <summary>
        /// No Java string is made: the text goes into the in-process handle table under a new
        /// handle, and null gives IntPtr.Zero.
        /// </summary>
        public static IntPtr NewString(string text) => JniHandleTable.Add(text);

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var text = JniHandleTable.Get(value) as string;
            Release(value, transfer);
            return text;
        }

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            var source = JniHandleTable.Get(array_ptr) as Array;
            Release(array_ptr, transfer);
            if (source == null)
            {
                return null;
            }
            var result = Array.CreateInstance(element_type, source.Length);
            Array.Copy(source, result, source.Length);
            return result;
        }

        public static void DeleteLocalRef(IntPtr jobject) => JniHandleTable.Remove(jobject);
        public static void DeleteGlobalRef(IntPtr jobject) => JniHandleTable.Remove(jobject);

        internal static void Release(IntPtr handle, JniHandleOwnership transfer)
        {
            if (transfer != JniHandleOwnership.DoNotTransfer)
            {
                JniHandleTable.Remove(handle);
            }
        }
    }

    public sealed class JavaArray<T>
    {
        /// <summary>
        /// Returns a List&lt;T&gt; copy of the array the handle names, so writes to it never reach
        /// that array; Mono.Android returns a JavaArray&lt;T&gt; backed by the Java array.
        /// </summary>
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var source = JniHandleTable.Get(handle) as T[];
            JNIEnv.Release(handle, transfer);
            return source == null ? null : new List<T>(source);
        }

        public static IntPtr ToLocalJniHandle(IList<T> value) => value == null ? IntPtr.Zero : JniHandleTable.Add(value.ToArray());
    }
}
