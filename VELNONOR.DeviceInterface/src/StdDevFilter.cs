/*
 * Wraps the Java class smx/tracker/StdDevFilter as a Filter. The static constructor resolves its
 * no-argument constructor and equals, and instances then reuse them.
 */
using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	public class StdDevFilter : Filter
	{
		private static readonly JClass classRef;
		private static readonly JConstructor _StdDevFilter0;
		private static readonly JBooleanMethod _equals0;

		static StdDevFilter()
		{
			classRef = JClass.forName("smx/tracker/StdDevFilter");
			_StdDevFilter0 = new JConstructor(classRef, "()V");
			_equals0 = new JBooleanMethod(classRef, "equals", "(Lsmx/tracker/Filter;)Z", false);
		}

		/// <summary>
		/// Wraps an existing Java instance instead of creating one, unlike the parameterless
		/// constructor.
		/// </summary>
		public StdDevFilter(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected StdDevFilter(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		public StdDevFilter() : base(_StdDevFilter0, new object[0])
		{
		}

		public bool equals(Filter param0)
		{
			return _equals0.callBoolean(this, (JObject) param0);
		}
	}
}
