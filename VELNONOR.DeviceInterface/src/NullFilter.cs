/*
 * Wraps the Java class smx/tracker/NullFilter as a Filter, binding its no-argument constructor and
 * equals once and forwarding calls to the wrapped Java object.
 */
using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	public class NullFilter : Filter
	{

		private static readonly JClass classRef;
		private static readonly JConstructor _NullFilter0;
		private static readonly JBooleanMethod _equals0;

		static NullFilter()
		{
			classRef = JClass.forName("smx/tracker/NullFilter");
			_NullFilter0 = new JConstructor(classRef, "()V");
			_equals0 = new JBooleanMethod(classRef, "equals", "(Lsmx/tracker/Filter;)Z", false);
		}

		public NullFilter(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected NullFilter(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		public NullFilter() : base(_NullFilter0, new object[0])
		{
		}

		/// <summary>
		/// The Java equals decides equality; the cast passes the argument as its JObject base.
		/// </summary>
		public bool equals(Filter param0)
		{
			return _equals0.callBoolean(this, (JObject) param0);
		}
	}
}
