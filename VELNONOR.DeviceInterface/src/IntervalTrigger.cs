/*
 * Wraps the Java class smx/tracker/IntervalTrigger as a ContinueTrigger that takes an observation
 * rate when it is constructed, with methods to read or set that rate later. Every handle is
 * resolved once in the static constructor, and each call runs on the wrapped Java object.
 */
using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	public class IntervalTrigger : ContinueTrigger
	{
		private static readonly JClass classRef;
		private static readonly JConstructor _IntervalTrigger0;
		private static readonly JBooleanMethod _equals0;
		private static readonly JVoidMethod _setObservationRate1;
		private static readonly JDoubleMethod _getObservationRate2;

		static IntervalTrigger()
		{
			classRef = JClass.forName("smx/tracker/IntervalTrigger");
			// The descriptor (D)V binds the Java constructor that takes one double, which the
			// public double constructor passes through.
			_IntervalTrigger0 = new JConstructor(classRef, "(D)V");
			_equals0 = new JBooleanMethod(classRef, "equals", "(Lsmx/tracker/ContinueTrigger;)Z", false);
			_setObservationRate1 = new JVoidMethod(classRef, "setObservationRate", "(D)V", false);
			_getObservationRate2 = new JDoubleMethod(classRef, "getObservationRate", "()D", false);
		}

		public IntervalTrigger(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected IntervalTrigger(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		public IntervalTrigger(double param0) : base(_IntervalTrigger0, param0)
		{
		}

		public bool equals(ContinueTrigger param0)
		{
			// The Java side decides equality, and the argument must be a ContinueTrigger.
			return _equals0.callBoolean(this, (JObject) param0);
		}

		public void setObservationRate(double param0)
		{
			_setObservationRate1.callVoid(this, param0);
		}

		public double getObservationRate()
		{
			return (double) _getObservationRate2.callDouble(this);
		}
	}
}
