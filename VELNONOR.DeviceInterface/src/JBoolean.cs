/*
 * Creates a java.lang.Boolean through JNI and keeps the same value in a C# field, so it can be
 * read back without a JNI call.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class JBoolean : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _NativeJBoolean0;
        private bool b;

        static JBoolean() {
            classRef = JClass.forName("java/lang/Boolean");
            _NativeJBoolean0 = new JConstructor(classRef, "(Z)V");
        }

        public JBoolean(Boolean param0) : base(_NativeJBoolean0, new object[] { param0 })
        {
            // This is the only place the field is set, so getBoolean returns the construction
            // value.
            b = param0;
        }

        public bool getBoolean() {
            return b;
        }
    }
}
