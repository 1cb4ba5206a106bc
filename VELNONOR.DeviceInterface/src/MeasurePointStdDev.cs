/*
 * Wraps the Java class smx/tracker/MeasurePointStdDev, the standard-deviation variant of
 * MeasurePointStats. It has no public constructor that creates a Java object: the public
 * constructor wraps an existing instance. Each of its six accessors reads one double from the
 * wrapped object through a handle resolved once in the static constructor.
 */
using System;
using VELNONOR.JNI;

namespace VELNONOR.DeviceInterface
{
	public class MeasurePointStdDev : MeasurePointStats
	{
		private static readonly JClass classRef;
		private static readonly JDoubleMethod _rotationAStdDev0;
		private static readonly JDoubleMethod _rotationBStdDev1;
		private static readonly JDoubleMethod _azimuthStdDev2;
		private static readonly JDoubleMethod _zenithStdDev3;
		private static readonly JDoubleMethod _distanceStdDev4;
		private static readonly JDoubleMethod _rotationCStdDev5;

		/// <summary>
		/// All six handles use the descriptor ()D, meaning no arguments and a double result.
		/// </summary>
		static MeasurePointStdDev()
		{
			classRef = JClass.forName("smx/tracker/MeasurePointStdDev");
			_rotationAStdDev0 = new JDoubleMethod(classRef, "rotationAStdDev", "()D", false);
			_rotationBStdDev1 = new JDoubleMethod(classRef, "rotationBStdDev", "()D", false);
			_azimuthStdDev2 = new JDoubleMethod(classRef, "azimuthStdDev", "()D", false);
			_zenithStdDev3 = new JDoubleMethod(classRef, "zenithStdDev", "()D", false);
			_distanceStdDev4 = new JDoubleMethod(classRef, "distanceStdDev", "()D", false);
			_rotationCStdDev5 = new JDoubleMethod(classRef, "rotationCStdDev", "()D", false);
		}

		public MeasurePointStdDev(IntPtr jniInstance) : base(jniInstance)
		{
		}

		protected MeasurePointStdDev(JConstructor constructor, params object[] args) : base(constructor, args)
		{
		}

		/// <summary>
		/// Each accessor calls into Java on every use, because no value is cached on the C# side.
		/// </summary>
		public double rotationAStdDev()
		{
			return (double) _rotationAStdDev0.callDouble(this);
		}

		public double rotationBStdDev()
		{
			return (double) _rotationBStdDev1.callDouble(this);
		}

		public double azimuthStdDev()
		{
			return (double) _azimuthStdDev2.callDouble(this);
		}

		public double zenithStdDev()
		{
			return (double) _zenithStdDev3.callDouble(this);
		}

		public double distanceStdDev()
		{
			return (double) _distanceStdDev4.callDouble(this);
		}

		public double rotationCStdDev()
		{
			return (double) _rotationCStdDev5.callDouble(this);
		}
	}
}
