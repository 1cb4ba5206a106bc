/*
 * Carries before-and-after pairs for changed containers; the sequence starts null.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Monitor
{
    public class LicensingUpdateChangeArgs
    {
        public IEnumerable<LicenseContainerUpdate> Containers { get; set; }
    }
}
