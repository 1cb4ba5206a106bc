/*
 * Abstracts calls to a HASP key: logging in with a vendor code, logging out, querying info,
 * applying updates and transferring licenses.
 */
using Aladdin.HASP;

namespace Velnonor.Licensing.Sentinel
{
    public interface IHaspOperation
    {
        HaspStatusResult Update(string updateXml);
        HaspStatusResult Transfer(string action, string scope, string vendor_code, string recipient);
        HaspStatusResult GetInfo(string query, string format, string vendorCode);
        HaspStatus Login(string vendorCode);
        HaspStatus Logout();
    }
}
