/*
 * Wraps a Java smx/tracker/MeasureCfg so C# code can build a measurement configuration and read or
 * change its filter, start trigger, continue trigger and samples-per-observation count. The static
 * constructor binds one constructor and eight methods by their JNI descriptors. Each accessor then
 * forwards to the Java object, so no state is kept on the C# side, and a getter returns whatever
 * the Java object holds at that moment.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    public class MeasureCfg : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _MeasureCfg0;
        private static readonly JObjectMethod _getFilter0;
        private static readonly JVoidMethod _setFilter1;
        private static readonly JVoidMethod _setStartTrigger2;
        private static readonly JVoidMethod _setContinueTrigger3;
        private static readonly JObjectMethod _getStartTrigger4;
        private static readonly JObjectMethod _getContinueTrigger5;
        private static readonly JIntMethod _getSamplesPerObservation6;
        private static readonly JVoidMethod _setSamplesPerObservation7;
        static MeasureCfg()
        {
            classRef = JClass.forName("smx/tracker/MeasureCfg");
            // The descriptor order is int, Filter, StartTrigger, ContinueTrigger, and the typed
            // constructor below passes its four parameters in exactly that order.
            _MeasureCfg0 = new JConstructor(classRef, "(ILsmx/tracker/Filter;Lsmx/tracker/StartTrigger;Lsmx/tracker/ContinueTrigger;)V");
            _getFilter0 = new JObjectMethod(classRef, "getFilter", "()Lsmx/tracker/Filter;", false);
            _setFilter1 = new JVoidMethod(classRef, "setFilter", "(Lsmx/tracker/Filter;)V", false);
            _setStartTrigger2 = new JVoidMethod(classRef, "setStartTrigger", "(Lsmx/tracker/StartTrigger;)V", false);
            _setContinueTrigger3 = new JVoidMethod(classRef, "setContinueTrigger", "(Lsmx/tracker/ContinueTrigger;)V", false);
            _getStartTrigger4 = new JObjectMethod(classRef, "getStartTrigger", "()Lsmx/tracker/StartTrigger;", false);
            _getContinueTrigger5 = new JObjectMethod(classRef, "getContinueTrigger", "()Lsmx/tracker/ContinueTrigger;", false);
            _getSamplesPerObservation6 = new JIntMethod(classRef, "getSamplesPerObservation", "()I", false);
            _setSamplesPerObservation7 = new JVoidMethod(classRef, "setSamplesPerObservation", "(I)V", false);
        }
        public MeasureCfg(nint jniInstance) : base(jniInstance) { }
        protected MeasureCfg(JConstructor constructor, params object[] args) : base(constructor, args) { }
        /// <summary>
        /// The int goes first as a Java int, and the three objects must be wrapped Java objects of
        /// the matching smx/tracker types.
        /// </summary>
        public MeasureCfg(int param0, Filter param1, StartTrigger param2, ContinueTrigger param3) : base(_MeasureCfg0, new object[] { param0, param1, param2, param3 }) { }
        public Filter getFilter()
        {
            // Casts the returned object to the C# Filter wrapper.
            return (Filter)_getFilter0.callObject((JObjectInterface)this, Array.Empty<object>());
        }
        /// <summary>
        /// Each setter is a JVoidMethod call with a one-element argument array; the value is passed
        /// to Java and nothing is stored here.
        /// </summary>
        public void setFilter(Filter param0)
        {
            _setFilter1.callVoid((JObjectInterface)this, new object[] { param0 });
        }
        public void setStartTrigger(StartTrigger param0)
        {
            _setStartTrigger2.callVoid((JObjectInterface)this, new object[] { param0 });
        }
        public void setContinueTrigger(ContinueTrigger param0)
        {
            _setContinueTrigger3.callVoid((JObjectInterface)this, new object[] { param0 });
        }
        public StartTrigger getStartTrigger()
        {
            return (StartTrigger)_getStartTrigger4.callObject((JObjectInterface)this, Array.Empty<object>());
        }
        public ContinueTrigger getContinueTrigger()
        {
            return (ContinueTrigger)_getContinueTrigger5.callObject((JObjectInterface)this, Array.Empty<object>());
        }
        public int getSamplesPerObservation()
        {
            return _getSamplesPerObservation6.callInt((JObjectInterface)this, Array.Empty<object>());
        }
        /// <summary>
        /// The (I)V descriptor takes a Java int, and no range check is made here before the value
        /// is passed on.
        /// </summary>
        public void setSamplesPerObservation(int param0)
        {
            _setSamplesPerObservation7.callVoid((JObjectInterface)this, new object[] { param0 });
        }
    }
}
