// Stand-in for the JNI bridge that 001 calls (not served): moves values between .NET and the
// stand-in VM. Java objects come back as the 001 wrapper named like their Java class (or the
// nearest Java superclass with a wrapper), strings as strings, arrays as JObjectArray.
using System;
using System.Collections.Concurrent;
using jni;
using VELNONOR.DeviceInterface;

namespace NetJI
{
    internal static class Marshaller
    {
        private static readonly ConcurrentDictionary<string, Type> wrappers = new ConcurrentDictionary<string, Type>();

        internal static object[] ToJava(object[] args)
        {
            var java = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                java[i] = args[i] is JObjectInterface obj ? Vm.Get(obj.handle) : args[i];
            return java;
        }

        internal static object FromJava(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive)
                return value;
            IntPtr handle = Vm.NewRef(value);
            if (value is Array)
                return new JObjectArray(handle);
            for (Type t = value.GetType(); t != null; t = t.BaseType)
            {
                Type wrapper = Wrapper(t.Name);
                if (wrapper != null && !wrapper.IsAbstract)
                    return Activator.CreateInstance(wrapper, handle);
            }
            return value is Exception ? new JException(handle) : new JObject(handle);
        }

        internal static JException Throwable(Exception javaThrowable)
        {
            return FromJava(javaThrowable) as JException ?? new JException(Vm.NewRef(javaThrowable));
        }

        private static Type Wrapper(string javaName)
        {
            return wrappers.GetOrAdd(javaName, name =>
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = assembly.GetType(typeof(JObject).Namespace + "." + name);
                    if (t != null && (typeof(JObject).IsAssignableFrom(t) || typeof(JException).IsAssignableFrom(t)))
                        return t;
                }
                return null;
            });
        }
    }
}
