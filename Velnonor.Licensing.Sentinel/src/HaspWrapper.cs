/*
 * Implements IHasp over the static Aladdin.HASP API. GetInfo, Transfer and Update each pass a
 * string by reference and return its filled value together with the status as a HaspStatusResult.
 * Login and Logout each run on a new Hasp object that is created and disposed within the call, so
 * no session object is kept between them.
 */
using Aladdin.HASP;

namespace Velnonor.Licensing.Sentinel
{
    public class HaspWrapper : IHasp
    {
        public HaspStatusResult GetInfo(string query, string format, string vendorCode)
        {
            string result = string.Empty;
            HaspStatus status = Hasp.GetInfo(query, format, vendorCode, ref result);
            return new HaspStatusResult(status, result);
        }

        public HaspStatusResult Transfer(string action, string scope, string vendor_code, string recipient)
        {
            string result = string.Empty;
            HaspStatus status = Hasp.Transfer(action, scope, vendor_code, recipient, ref result);
            return new HaspStatusResult(status, result);
        }

        public HaspStatusResult Update(string updateXml)
        {
            string result = string.Empty;
            HaspStatus status = Hasp.Update(updateXml, ref result);
            return new HaspStatusResult(status, result);
        }

        public HaspStatus Login(string vendorCode)
        {
            return this.ExecuteHaspOperation((hasp) =>
                hasp.Login(vendorCode)
            );
        }

        public HaspStatus Logout()
        {
            return this.ExecuteHaspOperation((hasp) =>
                hasp.Logout()
            );
        }

        /// <summary>
        /// Creates a Hasp, runs the operation and disposes the object when the operation returns or
        /// throws; the operation's status is returned unchanged.
        /// </summary>
        private HaspStatus ExecuteHaspOperation(System.Func<Hasp, HaspStatus> haspOperation)
        {
            using (Hasp hasp = new Hasp())
            {
                return haspOperation(hasp);
            }
        }
    }
}
