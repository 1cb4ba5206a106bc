/*
 * Wraps a Java smx/tracker/VersionInfo and reads its parts: major, minor and minor-minor numbers,
 * a build number and a special string, each through its own JNI call. No typed constructor is
 * bound, so an instance comes only from wrapping an existing Java object or through a subclass.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    public class VersionInfo : JObject
    {
        private static readonly JClass classRef;
        private static readonly JStringMethod _specialStr0;
        /// <summary>
        /// The handle suffixes follow lookup order, not version order: build is 1 and major is 3.
        /// </summary>
        private static readonly JIntMethod _buildNumber1;
        private static readonly JIntMethod _minorNumber2;
        private static readonly JIntMethod _majorNumber3;
        private static readonly JIntMethod _minorMinorNumber4;
        static VersionInfo()
        {
            classRef = JClass.forName("smx/tracker/VersionInfo");
            _specialStr0 = new JStringMethod(classRef, "specialStr", "()Ljava/lang/String;", false);
            _buildNumber1 = new JIntMethod(classRef, "buildNumber", "()I", false);
            _minorNumber2 = new JIntMethod(classRef, "minorNumber", "()I", false);
            _majorNumber3 = new JIntMethod(classRef, "majorNumber", "()I", false);
            _minorMinorNumber4 = new JIntMethod(classRef, "minorMinorNumber", "()I", false);
        }
        public VersionInfo(nint jniInstance) : base(jniInstance) { }
        protected VersionInfo(JConstructor constructor, params object[] args) : base(constructor, args) { }
        /// <summary>
        /// Returns the result of callString directly; the other four getters return Java ints
        /// through callInt.
        /// </summary>
        public string specialStr()
        {
            return _specialStr0.callString((JObjectInterface)this, Array.Empty<object>());
        }
        public int buildNumber()
        {
            return _buildNumber1.callInt((JObjectInterface)this, Array.Empty<object>());
        }
        public int minorNumber()
        {
            return _minorNumber2.callInt((JObjectInterface)this, Array.Empty<object>());
        }
        public int majorNumber()
        {
            return _majorNumber3.callInt((JObjectInterface)this, Array.Empty<object>());
        }
        public int minorMinorNumber()
        {
            return _minorMinorNumber4.callInt((JObjectInterface)this, Array.Empty<object>());
        }
    }
}
