// Stand-in for the Sentinel LDK runtime API (Aladdin.HASP, not served). It answers for a licence
// manager that holds no keys: every login is refused with HaspNotFound, every update (V2C) and
// every transfer (rehost, detach, cancel) is refused, and GetInfo describes this host's licence
// manager with an empty key store. Nothing here can open a session.
using System;
using System.Xml.Linq;

namespace Aladdin.HASP
{
    public class Hasp : IDisposable
    {
        public Hasp() : this(HaspFeature.FromFeature(0))
        {
        }

        public Hasp(HaspFeature feature)
        {
            Feature = feature;
        }

        public HaspFeature Feature { get; }

        public static HaspStatus GetInfo(string scope, string format, string vendorCode, ref string info)
        {
            var status = CheckRequest(vendorCode, scope, out var scopeXml);
            if (status != HaspStatus.StatusOk)
            {
                return status;
            }
            if (!LocalLicenseManager.TryParse(format, out var formatXml))
            {
                return HaspStatus.InvalidParameter;
            }
            return LocalLicenseManager.GetInfo(scopeXml, formatXml, ref info);
        }

        public static HaspStatus Transfer(string action, string scope, string vendorCode, string recipient, ref string info)
        {
            var status = CheckRequest(vendorCode, scope, out _);
            if (status != HaspStatus.StatusOk)
            {
                return status;
            }
            if (!LocalLicenseManager.TryParse(action, out _))
            {
                return HaspStatus.InvalidParameter;
            }
            // A transfer moves a licence off a key of this store, and the store holds none.
            return HaspStatus.KeyIdNotFound;
        }

        public static HaspStatus Update(string updateXml, ref string ack)
        {
            if (string.IsNullOrWhiteSpace(updateXml))
            {
                return HaspStatus.InvalidParameter;
            }
            if (!LocalLicenseManager.TryParse(updateXml, out _))
            {
                return HaspStatus.InvalidUpdateData;
            }
            // An update is applied to the key it names, and the store holds none; no key is made.
            return HaspStatus.KeyIdNotFound;
        }

        public HaspStatus Login(string vendorCode)
        {
            return Login(vendorCode, "<haspscope />");
        }

        public HaspStatus Login(string vendorCode, string scopeXml)
        {
            var status = CheckRequest(vendorCode, scopeXml, out _);
            // No key holds the feature in any scope.
            return status != HaspStatus.StatusOk ? status : HaspStatus.HaspNotFound;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.InvalidHandle;
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspFile GetFile(HaspFileId fileId)
        {
            return new HaspFile(fileId);
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            return HaspStatus.InvalidHandle;
        }

        public void Dispose()
        {
        }

        private static HaspStatus CheckRequest(string vendorCode, string scope, out XElement scopeXml)
        {
            scopeXml = null;
            if (string.IsNullOrWhiteSpace(vendorCode))
            {
                return HaspStatus.UnknownVcode;
            }
            return LocalLicenseManager.TryParse(scope, out scopeXml) ? HaspStatus.StatusOk : HaspStatus.InvalidXmlScope;
        }
    }
}
