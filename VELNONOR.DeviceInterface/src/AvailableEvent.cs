/*
 * Wraps the Java event smx/tracker/event/AvailableEvent. It either holds a handle received from
 * Java or builds a new event from an object and a flag, and it reads that flag back through
 * isAvailable.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class AvailableEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _AvailableEvent0;
        private static readonly JBooleanMethod _isAvailable0;

        static AvailableEvent() {
            classRef = JClass.forName("smx/tracker/event/AvailableEvent");
            _AvailableEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;Z)V");
            _isAvailable0 = new JBooleanMethod(classRef, "isAvailable", "()Z", false);
        }
        public AvailableEvent(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected AvailableEvent(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        /// <summary>
        /// The bool is boxed as Boolean to match the Z in the (Ljava/lang/Object;Z)V signature, and
        /// param0 fills the Object slot.
        /// </summary>
        public AvailableEvent(JObject param0, bool param1) : base(_AvailableEvent0, new object[] { param0, (Boolean)param1 })
        {
        }

        public Boolean isAvailable() {
            // Each call goes through JNI to the Java object and nothing is cached, so the result
            // reflects the Java side at that moment.
            return _isAvailable0.callBoolean(this, new object[] { });
        }
    }
}
