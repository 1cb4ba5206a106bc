/*
 * Reads one video payload from a Java object: its size as a long, a data type code, and the
 * contents either as bytes or as chars. Each getter calls into Java again, so a caller that needs
 * the same array several times should keep the returned result.
 */
using System;

namespace VELNONOR.DeviceInterface
{
    public class VideoData : JObject
    {
        private static readonly JClass classRef;
        private static readonly JLongMethod _getSize0;
        private static readonly JObjectArrayMethod _getData1;
        private static readonly JIntMethod _getDataType2;
        private static readonly JObjectArrayMethod _getCharData3;
    
        static VideoData() 
        {
            classRef = JClass.forName("smx/tracker/VideoData");
            _getSize0 = new JLongMethod(classRef, "getSize", "()J", false);
            _getData1 = new JObjectArrayMethod(classRef, "getData", "()[B", false);
            _getDataType2 = new JIntMethod(classRef, "getDataType", "()I", false);
            _getCharData3 = new JObjectArrayMethod(classRef, "getCharData", "()[C", false);
        }
        
        public VideoData(IntPtr jniInstance) : base(jniInstance)
        {
        }
        
        protected VideoData(JConstructor constructor, params object[] args) : base(constructor, args)
        {
        }
        
        public long getSize()
        {
            return _getSize0.callLong(this, new object[]{});
        }
        
        public byte[] getData()
        {
            // The Java method returns a byte array ("()[B"), which comes back as a JObjectArray
            // and is turned into a C# byte[] by getByteElements; getCharData follows the same path
            // with "()[C" and chars.
            JObjectArray tmp = _getData1.callObjectArray(this, new object[]{});
            return tmp.getByteElements();
        }
        
        public int getDataType()
        {
            return _getDataType2.callInt(this, new object[]{});
        }
        
        public char[] getCharData()
        {
            JObjectArray tmp = _getCharData3.callObjectArray(this, new object[]{});
            return tmp.getCharElements();
        }
    }
}
