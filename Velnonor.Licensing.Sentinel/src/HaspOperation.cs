/*
 * Wraps the Sentinel HASP API so callers get back either a status paired with the XML text the API
 * writes out, or a bare status. GetInfo, Transfer and Update call static Hasp methods that fill a
 * local string through a ref parameter. Login and Logout each run on their own new Hasp instance,
 * which is disposed as soon as the call returns.
 */
using Aladdin.HASP;
using Velnonor.Licensing.Core;
using System;

namespace Velnonor.Licensing.Sentinel
{
    public class HaspOperation : IHaspOperation
    {
        public HaspStatusResult GetInfo(string query, string format, string vendorCode)
        {
            // Starts empty, so the result holds an empty string if the call leaves the ref
            // argument untouched.
            string xmlStringResult = String.Empty;

            return new HaspStatusResult(Hasp.GetInfo(query, format, vendorCode, ref xmlStringResult), xmlStringResult);
        }

        public HaspStatusResult Transfer(string action, string scope, string vendor_code, string recipient)
        {
            string xmlStringResult = String.Empty;

            return new HaspStatusResult(Hasp.Transfer(action, scope, vendor_code, recipient, ref xmlStringResult), xmlStringResult);
        }

        public HaspStatusResult Update(string updateXml)
        {
            string xmlStringResult = String.Empty;

            return new HaspStatusResult(Hasp.Update(updateXml, ref xmlStringResult), xmlStringResult);
        }

        public HaspStatus Login(string vendorCode)
            => ExecuteHaspOperation(hasp => hasp.Login(vendorCode));

        public HaspStatus Logout()
            => ExecuteHaspOperation(hasp => hasp.Logout());

        /// <summary>
        /// Creates a Hasp, passes it to the delegate and returns its status; the using block
        /// disposes the instance even if the delegate throws.
        /// </summary>
        private HaspStatus ExecuteHaspOperation(Func<Hasp, HaspStatus> haspOperation)
        {
            using (var hasp = new Hasp())
            {
                return haspOperation(hasp);
            }
        }
    }
}
