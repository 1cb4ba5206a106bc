/*
 * Mirrors the Java class smx/tracker/AutomatedCompResult. Its constants are result codes numbered
 * from 1, with PASS as 1 and each failure kind after it, so zero matches none of them.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class AutomatedCompResult : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _AutomatedCompResult0;
        public const Int32 PASS = 1;
        public const Int32 LEARN_TARGETS_PROCEDURE_NOT_RUN = 2;
        public const Int32 FAILED_TO_FIND_TARGET_1 = 3;
        public const Int32 FAILED_TO_FIND_TARGET_2 = 4;
        public const Int32 NO_TARGET_AT_HOME = 5;
        public const Int32 OUT_OF_SPEC = 6;

        /// <summary>
        /// Resolves the Java class and its no-argument constructor once, before the type is first
        /// used. Every later construction reuses these cached handles.
        /// </summary>
        static AutomatedCompResult() {
            classRef = JClass.forName("smx/tracker/AutomatedCompResult");
            _AutomatedCompResult0 = new JConstructor(classRef, "()V");
        }
        public AutomatedCompResult(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected AutomatedCompResult(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        public AutomatedCompResult() : base(_AutomatedCompResult0, new object[] { })
        {
        }
    }
}
