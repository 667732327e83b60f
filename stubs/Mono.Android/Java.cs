// Stand-in for Java.Lang, Java.IO and Org.Json (Mono.Android): the peer base class Java.Lang.Object, Java
// strings and exceptions, java.io.File over the local file system, and a small JSONObject.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public interface ICharSequence : IJavaObject
    {
        int Length();
        char CharAt(int index);
    }

    public class Object : IJavaObject, IJavaPeerable
    {
        static readonly JniPeerMembers members = new XAPeerMembers("java/lang/Object", typeof(Object));

        public Object()
        {
            Handle = JniHandleTable.NewHandle();
        }

        /// <summary>
        /// Keeps the handle as given and ignores transfer; Mono.Android takes its own global
        /// reference and deletes a transferred local one.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }
        public JniObjectReference PeerReference => new JniObjectReference(Handle);
        public virtual JniPeerMembers JniPeerMembers => members;
        protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;
        protected virtual Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
        }

        // The peer for a handle: the managed value the handle names, else a new wrapper made through the
        // (IntPtr, JniHandleOwnership) constructor, as the runtime does.
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            var value = JniHandleTable.Get(handle);
            JNIEnv.Release(handle, transfer);
            if (value is T peer)
            {
                return peer;
            }
            var ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            return (T)ctor?.Invoke(new object[] { handle, JniHandleOwnership.DoNotTransfer });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty: Handle keeps its value after Dispose, whereas Mono.Android releases the reference
        /// and sets Handle to IntPtr.Zero.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? string.Empty;
        }

        public int Length() => value.Length;
        public char CharAt(int index) => value[index];
        public override string ToString() => value;
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public File(File parent, string child)
        {
            Path = System.IO.Path.Combine(parent.Path, child);
        }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool IsDirectory => System.IO.Directory.Exists(Path);
        public bool IsFile => System.IO.File.Exists(Path);

        public bool Exists() => IsDirectory || IsFile;

        public bool Mkdirs()
        {
            if (IsDirectory)
            {
                return false;
            }
            // A path held by a file, or an access failure, makes Directory.CreateDirectory throw,
            // where java.io.File.mkdirs returns false.
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public override string ToString() => Path;
    }
}

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public JSONObject()
        {
        }

        public JSONObject(string json)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    // Every number becomes a double and nested objects or arrays stay as their raw
                    // JSON text; org.json gives Integer, Long or Double values and JSONObject or
                    // JSONArray instances.
                    values[p.Name] = p.Value.ValueKind switch
                    {
                        JsonValueKind.String => p.Value.GetString(),
                        JsonValueKind.Number => p.Value.GetDouble(),
                        JsonValueKind.True => true,
                        JsonValueKind.False => false,
                        JsonValueKind.Null => null,
                        _ => p.Value.GetRawText(),
                    };
                }
            }
        }

        public int Length() => values.Count;
        public bool Has(string name) => values.ContainsKey(name);
        public JSONObject Put(string name, object value) { values[name] = value; return this; }
        public string OptString(string name) => values.TryGetValue(name, out var v) && v != null ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
        public object Opt(string name) => values.TryGetValue(name, out var v) ? v : null;
        public override string ToString() => JsonSerializer.Serialize(values);
    }
}
