/*
 * Wraps the Java class smx/tracker/AdaptiveFilter as a Filter. The static constructor resolves the
 * class and its method handles once, and every instance method forwards to the wrapped Java
 * object.
 */
using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	public class AdaptiveFilter : Filter
	{
		private static readonly JClass classRef;
		private static readonly JConstructor _AdaptiveFilter0;
		private static readonly JBooleanMethod _equals0;
		private static readonly JVoidMethod _setSdm1;
		private static readonly JDoubleMethod _getSdm2;

		static AdaptiveFilter()
		{
			classRef = JClass.forName("smx/tracker/AdaptiveFilter");
			// The JNI descriptor (D)V binds the Java constructor that takes one double, which the
			// public double constructor supplies.
			_AdaptiveFilter0 = new JConstructor(classRef, "(D)V");
			_equals0 = new JBooleanMethod(classRef, "equals", "(Lsmx/tracker/Filter;)Z", false);
			_setSdm1 = new JVoidMethod(classRef, "setSdm", "(D)V", false);
			_getSdm2 = new JDoubleMethod(classRef, "getSdm", "()D", false);
		}

		public AdaptiveFilter(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected AdaptiveFilter(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		public AdaptiveFilter(double param0) : base(_AdaptiveFilter0, param0)
		{
		}

		public bool equals(Filter param0)
		{
			// The Java equals decides equality; the cast passes the argument as its JObject base.
			return _equals0.callBoolean(this, (JObject) param0);
		}

		public void setSdm(double param0)
		{
			_setSdm1.callVoid(this, param0);
		}

		public double getSdm()
		{
			return (double) _getSdm2.callDouble(this);
		}
	}
}
