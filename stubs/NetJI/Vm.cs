// Stand-in for the Java VM behind the JNI bridge that 001 calls (not served): Java objects are the
// .NET objects of the Java side (Java/), handles are keys into a reference table, Java classes are
// looked up in this assembly by name, and native methods are the callbacks 001 registers.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using NetJI;
using VELNONOR.DeviceInterface;

namespace jni
{
    internal static class Vm
    {
        internal static string InstallDir;
        private static long lastRef = 0x10000;
        private static readonly ConcurrentDictionary<long, object> refs = new ConcurrentDictionary<long, object>();
        private static readonly ConcurrentDictionary<(Type, string, string), NativeCallbackDelegate> natives =
            new ConcurrentDictionary<(Type, string, string), NativeCallbackDelegate>();

        internal static IntPtr NewRef(object obj)
        {
            if (obj == null)
                return IntPtr.Zero;
            long h = Interlocked.Add(ref lastRef, 8);
            refs[h] = obj;
            return (IntPtr)h;
        }

        internal static object Get(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            if (refs.TryGetValue((long)handle, out object obj))
                return obj;
            throw new InvalidOperationException("invalid JNI reference 0x" + ((long)handle).ToString("x"));
        }

        internal static void DeleteRef(IntPtr handle)
        {
            refs.TryRemove((long)handle, out _);
        }

        internal static Type FindClass(string name)
        {
            Type type = name == "java/lang/String" ? typeof(string) : typeof(Vm).Assembly.GetType(name.Replace('/', '.'));
            return type ?? throw Marshaller.Throwable(new TypeLoadException(
                "java.lang.NoClassDefFoundError: " + name + " (install dir " + (InstallDir ?? "not set") + ")"));
        }

        /// <summary>Runs Java code; a Java throwable comes out as a JException (or its wrapper).</summary>
        internal static object Call(Func<object> javaCode)
        {
            try
            {
                return javaCode();
            }
            catch (TargetInvocationException e)
            {
                throw Marshaller.Throwable(e.InnerException);
            }
        }

        internal static void RegisterNative(Type cls, string name, string sig, NativeCallbackDelegate fn)
        {
            natives[(cls, name, sig)] = fn;
        }

        /// <summary>
        /// Calls the native method registered for a Java object's class: (env, this, args in
        /// descriptor order); object arguments go as local references that end with the call.
        /// </summary>
        internal static void CallNative(object self, string name, string sig, object arg0, object arg1)
        {
            NativeCallbackDelegate fn = null;
            for (Type t = self.GetType(); t != null && fn == null; t = t.BaseType)
                natives.TryGetValue((t, name, sig), out fn);
            if (fn == null)
                throw new MissingMethodException("java.lang.UnsatisfiedLinkError: " + self.GetType() + "." + name + sig);
            IntPtr obj = NewRef(self), a0 = ToNative(arg0), a1 = ToNative(arg1);
            try
            {
                fn(IntPtr.Zero, obj, a0, a1);
            }
            finally
            {
                DeleteRef(obj);
                if (!(arg0 is long || arg0 is int)) DeleteRef(a0);
                if (!(arg1 is long || arg1 is int)) DeleteRef(a1);
            }
        }

        private static IntPtr ToNative(object arg)
        {
            return arg is long l ? (IntPtr)l : arg is int i ? (IntPtr)i : NewRef(arg);
        }
    }
}
