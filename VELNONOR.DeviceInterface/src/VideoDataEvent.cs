/*
 * Wraps the Java video data event that VideoDataListener receives; it can wrap an existing Java
 * reference or create a new event, whose single source argument is passed as java.lang.Object, so
 * any JObject is accepted.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    public class VideoDataEvent : EventObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _VideoDataEvent0;
    
        static VideoDataEvent() 
        {
            classRef = JClass.forName("smx/tracker/event/VideoDataEvent");
            _VideoDataEvent0 = new JConstructor(classRef, "(Ljava/lang/Object;)V");
        }
        
        public VideoDataEvent(IntPtr jniInstance) : base(jniInstance)
        {
        }
        
        protected VideoDataEvent(JConstructor constructor, params object[] args) : base(constructor, args)
        {
        }
        
        public VideoDataEvent(JObject param0) : base(_VideoDataEvent0, new object[]{param0})
        {
        }
    }
}
