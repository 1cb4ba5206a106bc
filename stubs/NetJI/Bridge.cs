// Stand-in for the JNI bridge that 001 (VELNONOR.DeviceInterface) calls (not served): the .NET
// side of Java objects (JObject, JClass, JConstructor, J*Method, JObjectArray, JNI, JException).
// Java objects live in the stand-in VM (jni.Vm) as .NET objects and are reached through handles.
using System;
using System.Reflection;
using jni;
using NetJI;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
    /// <summary>A Java object reached through a handle.</summary>
    public class JObject : JObjectInterface
    {
        public IntPtr handle { get; }

        public JObject(IntPtr jniInstance)
        {
            handle = jniInstance;
        }

        public JObject(JConstructor constructor, params object[] args)
        {
            handle = constructor.newObject(args);
        }
    }

    /// <summary>A Java class, looked up by its JNI name ("smx/tracker/Tracker").</summary>
    public class JClass
    {
        internal readonly Type type;

        public IntPtr handle { get; }

        private JClass(Type type)
        {
            this.type = type;
            handle = Vm.NewRef(type);
        }

        public static JClass forName(string name)
        {
            return new JClass(Vm.FindClass(name));
        }
    }

    /// <summary>A Java constructor, picked by its descriptor when first used.</summary>
    public class JConstructor
    {
        private readonly JClass cls;
        private readonly string sig;
        private ConstructorInfo ctor;

        public JConstructor(JClass cls, string sig)
        {
            this.cls = cls;
            this.sig = sig;
        }

        internal IntPtr newObject(object[] args)
        {
            ctor ??= Descriptor.FindConstructor(cls.type, sig)
                ?? throw Marshaller.Throwable(new MissingMethodException("java.lang.NoSuchMethodError: " + cls.type + ".<init>" + sig));
            return Vm.NewRef(Vm.Call(() => ctor.Invoke(Marshaller.ToJava(args))));
        }
    }

    /// <summary>A Java method, picked by name and descriptor when first called.</summary>
    public abstract class JMethod
    {
        private readonly JClass cls;
        private readonly string name;
        private readonly string sig;
        private readonly bool isStatic;
        private MethodInfo method;

        protected JMethod(JClass cls, string name, string sig, bool isStatic)
        {
            this.cls = cls;
            this.name = name;
            this.sig = sig;
            this.isStatic = isStatic;
        }

        internal object invoke(JObjectInterface target, object[] args)
        {
            method ??= Descriptor.FindMethod(cls.type, name, sig, isStatic)
                ?? throw Marshaller.Throwable(new MissingMethodException("java.lang.NoSuchMethodError: " + cls.type + "." + name + sig));
            object self = target == null ? null : Vm.Get(target.handle);
            return Vm.Call(() => method.Invoke(self, Marshaller.ToJava(args)));
        }
    }

    public class JVoidMethod : JMethod
    {
        public JVoidMethod(JClass cls, string name, string sig, bool isStatic) : base(cls, name, sig, isStatic) { }
        internal void callVoid(JObjectInterface target, params object[] args) { invoke(target, args); }
    }

    public class JBooleanMethod : JMethod
    {
        public JBooleanMethod(JClass cls, string name, string sig, bool isStatic) : base(cls, name, sig, isStatic) { }
        internal bool callBoolean(JObjectInterface target, params object[] args) { return (bool)invoke(target, args); }
    }

    public class JIntMethod : JMethod
    {
        public JIntMethod(JClass cls, string name, string sig, bool isStatic) : base(cls, name, sig, isStatic) { }
        internal int callInt(JObjectInterface target, params object[] args) { return (int)invoke(target, args); }
    }

    public class JLongMethod : JMethod
    {
        public JLongMethod(JClass cls, string name, string sig, bool isStatic) : base(cls, name, sig, isStatic) { }
        internal long callLong(JObjectInterface target, params object[] args) { return (long)invoke(target, args); }
    }

    public class JDoubleMethod : JMethod
    {
        public JDoubleMethod(JClass cls, string name, string sig, bool isStatic) : base(cls, name, sig, isStatic) { }
        internal double callDouble(JObjectInterface target, params object[] args) { return (double)invoke(target, args); }
    }

    public class JStringMethod : JMethod
    {
        public JStringMethod(JClass cls, string name, string sig, bool isStatic) : base(cls, name, sig, isStatic) { }
        internal string callString(JObjectInterface target, params object[] args) { return (string)invoke(target, args); }
    }

    public class JObjectMethod : JMethod
    {
        public JObjectMethod(JClass cls, string name, string sig, bool isStatic) : base(cls, name, sig, isStatic) { }
        internal object callObject(JObjectInterface target, params object[] args) { return Marshaller.FromJava(invoke(target, args)); }
    }

    public class JObjectArrayMethod : JMethod
    {
        public JObjectArrayMethod(JClass cls, string name, string sig, bool isStatic) : base(cls, name, sig, isStatic) { }
        internal JObjectArray callObjectArray(JObjectInterface target, params object[] args) { return (JObjectArray)Marshaller.FromJava(invoke(target, args)); }
    }

    /// <summary>A Java array; object elements come back as their .NET wrappers.</summary>
    public class JObjectArray : JObject
    {
        public JObjectArray(IntPtr jniInstance) : base(jniInstance) { }

        private Array array => (Array)Vm.Get(handle);

        public int numElements => array.Length;

        public object getElement(int index)
        {
            return Marshaller.FromJava(array.GetValue(index));
        }

        public byte[] getByteElements()
        {
            return (byte[])array.Clone();
        }

        public char[] getCharElements()
        {
            return (char[])array.Clone();
        }
    }

    /// <summary>A Java throwable that crossed into .NET; its message is the Java message.</summary>
    public class JException : Exception, JObjectInterface
    {
        public IntPtr handle { get; }

        public JException(IntPtr jniInstance) : base((Vm.Get(jniInstance) as Exception)?.Message)
        {
            handle = jniInstance;
        }
    }

    /// <summary>The JNI functions the wrappers call directly.</summary>
    public static class JNI
    {
        /// <summary>Starts the VM from the SDK's install folder (first call wins).</summary>
        public static void createJavaVM(string installDir)
        {
            Vm.InstallDir ??= installDir;
        }

        public static IntPtr newGlobalRef(IntPtr obj)
        {
            return Vm.NewRef(Vm.Get(obj));
        }

        public static void deleteLocalRef(IntPtr obj)
        {
            Vm.DeleteRef(obj);
        }

        public static void registerNatives(IntPtr cls, string name, string sig, NativeCallbackDelegate fn)
        {
            Vm.RegisterNative((Type)Vm.Get(cls), name, sig, fn);
        }
    }
}
