/*
 * Wraps the Java class smx/tracker/NullStartTrigger as a StartTrigger, resolving the class and its
 * constructor once in the static constructor.
 */
using System;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Wraps smx/tracker/NullStartTrigger: the measurement starts at once. Its constructor takes no
	/// parameters.
	/// </summary>
	public class NullStartTrigger : StartTrigger
	{
		private static readonly JClass classRef;
		private static readonly JConstructor _NullStartTrigger0;

		static NullStartTrigger()
		{
			classRef = JClass.forName("smx/tracker/NullStartTrigger");
			// The descriptor ()V takes no parameters, which is why the public parameterless
			// constructor passes an empty argument array.
			_NullStartTrigger0 = new JConstructor(classRef, "()V");
		}

		public NullStartTrigger(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected NullStartTrigger(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		public NullStartTrigger() : base(_NullStartTrigger0, new object[0])
		{
		}
	}
}
