// Stand-in for Java.Interop (JniPeerMembers, JniObjectReference, JniArgumentValue …) as used by generated
// binding code (010_ComUmeng). There is no JVM: handles point into an in-process table, static fields keep
// their values in memory, and Java method calls return default values.
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;

namespace Java.Interop
{
    public interface IJavaPeerable
    {
        JniObjectReference PeerReference { get; }
        JniPeerMembers JniPeerMembers { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
        public bool IsValid => Handle != IntPtr.Zero;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] readonly bool z;
        [FieldOffset(0)] readonly sbyte b;
        [FieldOffset(0)] readonly char c;
        [FieldOffset(0)] readonly short s;
        [FieldOffset(0)] readonly int i;
        [FieldOffset(0)] readonly long j;
        [FieldOffset(0)] readonly float f;
        [FieldOffset(0)] readonly double d;
        [FieldOffset(0)] readonly IntPtr l;

        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(sbyte value) : this() { b = value; }
        public JniArgumentValue(char value) : this() { c = value; }
        public JniArgumentValue(short value) : this() { s = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(long value) : this() { j = value; }
        public JniArgumentValue(float value) : this() { f = value; }
        public JniArgumentValue(double value) : this() { d = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }
        public JniArgumentValue(JniObjectReference value) : this() { l = value.Handle; }

        public override string ToString() => "0x" + j.ToString("x");
    }

    // Not in Java.Interop: the argument list of StartCreateInstance/FinishCreateInstance. It takes a
    // JniArgumentValue* (implicit conversion) or null, so generated constructors that pass `null` outside an
    // unsafe context compile unchanged.
    public sealed unsafe class JniArgumentList
    {
        public JniArgumentValue* Values { get; private set; }

        public static implicit operator JniArgumentList(JniArgumentValue* values) => new JniArgumentList { Values = values };
    }

    public sealed class JniType
    {
        public JniType(string name)
        {
            Name = name;
            PeerReference = new JniObjectReference(JniHandleTable.Add(name));
        }

        public string Name { get; }
        public JniObjectReference PeerReference { get; }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniStaticFields StaticFields { get; }
    }

    public sealed class JniInstanceMethods
    {
        internal JniInstanceMethods(JniPeerMembers members)
        {
            Members = members;
        }

        public JniPeerMembers Members { get; }

        /// <summary>
        /// Returns a fresh handle that names no value in JniHandleTable and ignores its arguments;
        /// no Java object is allocated.
        /// </summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentList parameters)
        {
            return new JniObjectReference(JniHandleTable.NewHandle());
        }

        /// <summary>
        /// Empty: no Java constructor runs and self is not registered as a peer.
        /// </summary>
        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentList parameters)
        {
        }

        public unsafe int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
        public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
        public unsafe void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
        public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
        public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
        public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
    }

    public sealed class JniStaticMethods
    {
        internal JniStaticMethods(JniPeerMembers members)
        {
            Members = members;
        }

        public JniPeerMembers Members { get; }

        public unsafe int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => 0;
        public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => false;
        public unsafe long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters) => 0;
        public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) { }
        public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => default;
    }

    // Static fields live in memory: an object field keeps the value its reference pointed at, and each read
    // hands out a new local reference to it.
    public sealed class JniStaticFields
    {
        readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();

        internal JniStaticFields(JniPeerMembers members)
        {
            Members = members;
        }

        public JniPeerMembers Members { get; }

        /// <summary>
        /// A field never set, or set with another type, reads as the default (an invalid reference,
        /// false or 0) instead of a Java field's value.
        /// </summary>
        public JniObjectReference GetObjectValue(string encodedMember)
        {
            return values.TryGetValue(encodedMember, out var v) && v != null ? new JniObjectReference(JniHandleTable.Add(v)) : default;
        }

        public bool GetBooleanValue(string encodedMember) => values.TryGetValue(encodedMember, out var v) && v is bool b && b;
        public int GetInt32Value(string encodedMember) => values.TryGetValue(encodedMember, out var v) && v is int i ? i : 0;
        public long GetInt64Value(string encodedMember) => values.TryGetValue(encodedMember, out var v) && v is long l ? l : 0;
        public void SetValue(string encodedMember, JniObjectReference value) => values[encodedMember] = JniHandleTable.Get(value.Handle);
        public void SetValue(string encodedMember, bool value) => values[encodedMember] = value;
        public void SetValue(string encodedMember, int value) => values[encodedMember] = value;
        public void SetValue(string encodedMember, long value) => values[encodedMember] = value;
    }

    // The in-process stand-in for JNI references: a handle names a managed value (a string, an array, an object).
    internal static class JniHandleTable
    {
        static long next = 0x10000;
        static readonly ConcurrentDictionary<IntPtr, object> table = new ConcurrentDictionary<IntPtr, object>();

        public static IntPtr NewHandle() => (IntPtr)Interlocked.Increment(ref next);

        public static IntPtr Add(object value)
        {
            if (value == null)
            {
                return IntPtr.Zero;
            }
            var handle = NewHandle();
            table[handle] = value;
            return handle;
        }

        public static object Get(IntPtr handle) => handle != IntPtr.Zero && table.TryGetValue(handle, out var v) ? v : null;

        public static void Remove(IntPtr handle) => table.TryRemove(handle, out _);
    }
}
