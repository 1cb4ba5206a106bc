/*
 * Mirrors the transfer protocol codes of smx/tracker/ProtocolType as constants, PROTOCOL_FTP as 0
 * and PROTOCOL_SFTP as 1, so a default zero Int32 reads as FTP.
 */
using NetJI;
using System;

namespace VELNONOR.DeviceInterface
{
    public class ProtocolType : JObject
    {
        private static readonly JClass classRef;
        private static readonly JConstructor _ProtocolType0;
        public const Int32 PROTOCOL_FTP = 0;
        public const Int32 PROTOCOL_SFTP = 1;

        /// <summary>
        /// The class and constructor lookups run once, before the first use of the type.
        /// </summary>
        static ProtocolType() {
            classRef = JClass.forName("smx/tracker/ProtocolType");
            _ProtocolType0 = new JConstructor(classRef, "()V");
        }
        public ProtocolType(IntPtr jniInstance) 
            : base(jniInstance)
        {
            
        }

        protected ProtocolType(JConstructor constructor, params Object[] args) : base(constructor, args)
        {
        }

        public ProtocolType() : base(_ProtocolType0, new object[] { })
        {
        }
    }
}
