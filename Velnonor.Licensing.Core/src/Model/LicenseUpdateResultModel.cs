/*
 * Outcome of updating one license: its Id and a result status.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Model
{
    public class LicenseUpdateResultModel
    {
        public string Id { get; set; }

        public LicenseUpdateResultStatus Status { get; set; }
    }
}
