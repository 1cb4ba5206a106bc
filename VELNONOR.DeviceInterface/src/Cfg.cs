using System;

namespace VELNONOR.DeviceInterface
{
    /// <summary>
    /// Settings of the tracker SDK's runtime.
    /// </summary>
    public class Cfg
    {
        /// <summary>
        /// Names the folder that holds the Java runtime and the SDK jars. Call it before the first
        /// wrapper is used: the bridge starts the Java VM from there.
        /// </summary>
        public static void setInstallDir(string dir)
        {
            JNI.createJavaVM(dir);
        }
    }
}
