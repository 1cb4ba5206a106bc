using System;

namespace VELNONOR.DeviceInterface
{
	/// <summary>
	/// Abstract base of the triggers that decide when the tracker starts a measurement. Each subclass resolves
	/// its own Java class handle.
	/// </summary>
	public abstract class StartTrigger : JObject
	{
		public StartTrigger(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected StartTrigger(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}
	}
}
