/*
 * Wraps the Java class smx/tracker/InterpolationFilter as a Filter. Its static constructor
 * resolves the no-argument constructor and equals once, and instances forward to the wrapped Java
 * object.
 */
using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	public class InterpolationFilter : Filter
	{

		private static readonly JClass classRef;
		private static readonly JConstructor _InterpolationFilter0;
		private static readonly JBooleanMethod _equals0;

		static InterpolationFilter()
		{
			classRef = JClass.forName("smx/tracker/InterpolationFilter");
			_InterpolationFilter0 = new JConstructor(classRef, "()V");
			_equals0 = new JBooleanMethod(classRef, "equals", "(Lsmx/tracker/Filter;)Z", false);
		}

		public InterpolationFilter(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected InterpolationFilter(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// Creates a new Java object; the empty array matches the ()V descriptor.
		/// </summary>
		public InterpolationFilter() : base(_InterpolationFilter0, new object[0])
		{
		}

		public bool equals(Filter param0)
		{
			return _equals0.callBoolean(this, (JObject) param0);
		}
	}
}
