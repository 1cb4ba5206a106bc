/*
 * Wraps a Java video configuration object. The static constructor resolves the class and each
 * method handle once, by name and JNI descriptor. Every instance method then forwards to the
 * matching Java method on this object's peer, passing its arguments boxed in an object array. Only
 * the frame rate has a setter; width, height and camera in use are read-only here.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    public class VideoCfg : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _VideoCfg0;
        private static readonly JBooleanMethod _equals0;
        private static readonly JIntMethod _getFrameRate1;
        private static readonly JVoidMethod _setFrameRate2;
        private static readonly JIntMethod _getImageWidth3;
        private static readonly JIntMethod _getImageHeight4;
        private static readonly JIntMethod _getCameraInUse5;
    
        static VideoCfg() 
        {
            classRef = JClass.forName("smx/tracker/VideoCfg");
            // The "(IIII)V" descriptor selects the Java constructor that takes four ints, matching
            // the public four-int constructor below.
            _VideoCfg0 = new JConstructor(classRef, "(IIII)V");
            _equals0 = new JBooleanMethod(classRef, "equals", "(Lsmx/tracker/VideoCfg;)Z", false);
            _getFrameRate1 = new JIntMethod(classRef, "getFrameRate", "()I", false);
            _setFrameRate2 = new JVoidMethod(classRef, "setFrameRate", "(I)V", false);
            _getImageWidth3 = new JIntMethod(classRef, "getImageWidth", "()I", false);
            _getImageHeight4 = new JIntMethod(classRef, "getImageHeight", "()I", false);
            _getCameraInUse5 = new JIntMethod(classRef, "getCameraInUse", "()I", false);
        }
        
        public VideoCfg(IntPtr jniInstance) : base(jniInstance)
        {
        }
        
        protected VideoCfg(JConstructor constructor, params object[] args) : base(constructor, args)
        {
        }
        
        public VideoCfg(int param0, int param1, int param2, int param3) : base(_VideoCfg0, new object[]{param0, param1, param2, param3})
        {
        }
        
        /// <summary>
        /// Calls the Java equals that takes a VideoCfg argument; it is a separate method by name
        /// and parameter type, so it does not override object.Equals and C# equality checks do not
        /// use it.
        /// </summary>
        public bool equals(VideoCfg param0)
        {
            return _equals0.callBoolean(this, new object[]{param0});
        }
        
        public int getFrameRate()
        {
            return _getFrameRate1.callInt(this, new object[]{});
        }
        
        public void setFrameRate(int param0)
        {
            _setFrameRate2.callVoid(this, new object[]{param0});
        }
        
        public int getImageWidth()
        {
            return _getImageWidth3.callInt(this, new object[]{});
        }
        
        public int getImageHeight()
        {
            return _getImageHeight4.callInt(this, new object[]{});
        }
        
        public int getCameraInUse()
        {
            return _getCameraInUse5.callInt(this, new object[]{});
        }
    }
}
