using System;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Abstract base of the triggers that decide when the tracker takes the next observation of a measurement. Each subclass resolves
	/// its own Java class handle.
	/// </summary>
	public abstract class ContinueTrigger : JObject
	{
		public ContinueTrigger(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected ContinueTrigger(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}
	}
}
