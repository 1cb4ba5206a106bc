using Aladdin.HASP;

namespace Velnonor.Licensing.Sentinel
{
    /// <summary>
    /// Interface for Sentinel HASP API wrapper.
    /// </summary>
    public interface IHasp
    {
        /// <summary>
        /// Updates the status of a hasp given lic string (i.e. lic file content).
        /// </summary>
        /// <param name="updateXml">The lic string to update the dongle selector at.</param>
        /// <returns>The result of the operation.</returns>
        HaspStatusResult Update(string updateXml);

        /// <summary>
        /// Takes the action, scope and vendor code as XML or key strings, together with the
        /// recipient's data.
        /// </summary>
        HaspStatusResult Transfer(string action, string scope, string vendor_code, string recipient);

        /// <summary>
        /// Allows administering HASP hardware keys on the network via HTTP protocol, without requiring any vendor-specific support from the administration tool.
        /// </summary>
        /// <param name="query">Defines what kind of information is desired.</param>
        /// <param name="format">Determines the output format to be used.</param>
        /// <returns>An string containing the requested information.</returns>
        HaspStatusResult GetInfo(string query, string format, string vendorCode);

        /// <summary>
        /// Returns the raw HaspStatus rather than a wrapped result.
        /// </summary>
        HaspStatus Login(string vendorCode);

        HaspStatus Logout();
    }
}
