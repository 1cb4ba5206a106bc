/*
 * Wraps a Java tracker class that is built with its no-argument constructor and has no wrapped
 * methods; the LED state and payload selector constants are plain C# integers and are not read
 * from Java.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    public class Led : JObject
    {
        public const int LED_STATE_OFF = 0;
        public const int LED_STATE_ON = 1;
        public const int LED_STATE_BLINK_SLOW = 2;
        public const int LED_STATE_BLINK_MEDIUM = 3;
        public const int LED_STATE_BLINK_FAST = 4;
        public const int PAYLOAD_YELLOW_LED = 0;
        public const int PAYLOAD_BLUE_LED = 1;
        public const int PAYLOAD_BLUE_AND_YELLOW_LED = 2;

        private static readonly JClass classRef;
        private static readonly JConstructor _Led0;
    
        static Led() 
        {
            // The class and constructor are looked up once, when the type is first used; "()V"
            // means no arguments and a void return.
            classRef = JClass.forName("smx/tracker/Led");
            _Led0 = new JConstructor(classRef, "()V");
        }
        
        public Led(IntPtr jniInstance) : base(jniInstance)
        {
        }
        
        protected Led(JConstructor constructor, params object[] args) : base(constructor, args)
        {
        }
        
        public Led() : base(_Led0, new object[]{})
        {
        }
    }
}
