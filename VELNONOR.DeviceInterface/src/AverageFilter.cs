/*
 * Wraps the Java class smx/tracker/AverageFilter as a Filter, resolving its no-argument
 * constructor and equals once and forwarding calls to the wrapped Java object.
 */
using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	public class AverageFilter : Filter
	{
		private static readonly JClass classRef;
		private static readonly JConstructor _AverageFilter0;
		private static readonly JBooleanMethod _equals0;

		static AverageFilter()
		{
			classRef = JClass.forName("smx/tracker/AverageFilter");
			_AverageFilter0 = new JConstructor(classRef, "()V");
			_equals0 = new JBooleanMethod(classRef, "equals", "(Lsmx/tracker/Filter;)Z", false);
		}

		public AverageFilter(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected AverageFilter(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// Passes an empty argument array because the bound descriptor ()V takes no parameters.
		/// </summary>
		public AverageFilter() : base(_AverageFilter0, new object[0])
		{
		}

		public bool equals(Filter param0)
		{
			return _equals0.callBoolean(this, (JObject) param0);
		}
	}
}
