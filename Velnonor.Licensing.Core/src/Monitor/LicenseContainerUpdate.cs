/*
 * Pairs the previous and current state of one license container.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Monitor
{
    public class LicenseContainerUpdate
    {
        public LicenseModel Previous { get; set; }

        public LicenseModel Current { get; set; }
    }
}
