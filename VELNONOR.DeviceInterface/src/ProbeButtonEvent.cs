/*
 * Wraps the Java event smx/tracker/event/ProbeButtonEvent, either around a handle passed from Java
 * or by building a new one, and reads its id and status back through JNI. Only getId and getStatus
 * are bound, so the double and the string given to the constructor cannot be read back through
 * this class.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class ProbeButtonEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ProbeButtonEvent0;
        private static readonly JIntMethod _getId0;
        private static readonly JIntMethod _getStatus1;

        static ProbeButtonEvent() {
            classRef = JClass.forName("smx/tracker/event/ProbeButtonEvent");
            _ProbeButtonEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;IDILjava/lang/String;)V");
            _getId0 = new JIntMethod(classRef, "getId", "()I", false);
            _getStatus1 = new JIntMethod(classRef, "getStatus", "()I", false);
        }
        public ProbeButtonEvent(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected ProbeButtonEvent(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        /// <summary>
        /// Arguments are boxed in the order of the (Ljava/lang/Object;IDILjava/lang/String;)V
        /// signature: object, int, double, int, string. Passing them in another order would not
        /// match the looked-up constructor.
        /// </summary>
        public ProbeButtonEvent(JObject param0, int param1, Double param2, int param3, string param4) : base(_ProbeButtonEvent0, new object[] { param0, (Int32)param1, (Double)param2, (Int32)param3, param4 })
        {
        }

        public Int32 getId() {
            return _getId0.callInt(this, new object[] { });
        }

        public Int32 getStatus() {
            return _getStatus1.callInt(this, new object[] { });
        }
    }
}
