/*
 * Wraps the Java class smx/tracker/ExternalContinueTrigger as a ContinueTrigger, binding its
 * no-argument constructor and equals once in the static constructor.
 */
using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{

	public class ExternalContinueTrigger : ContinueTrigger
	{
		private static readonly JClass classRef;
		private static readonly JConstructor _ExternalContinueTrigger0;
		private static readonly JBooleanMethod _equals0;

		static ExternalContinueTrigger()
		{
			classRef = JClass.forName("smx/tracker/ExternalContinueTrigger");
			_ExternalContinueTrigger0 = new JConstructor(classRef, "()V");
			// Unlike the filter wrappers, this equals takes a ContinueTrigger, as the descriptor
			// (Lsmx/tracker/ContinueTrigger;)Z requires.
			_equals0 = new JBooleanMethod(classRef, "equals", "(Lsmx/tracker/ContinueTrigger;)Z", false);
		}

		public ExternalContinueTrigger(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected ExternalContinueTrigger(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// The empty array matches the ()V descriptor.
		/// </summary>
		public ExternalContinueTrigger() : base(_ExternalContinueTrigger0, new object[0])
		{
		}

		public bool equals(ContinueTrigger param0)
		{
			return _equals0.callBoolean(this, (JObject) param0);
		}
	}
}
