/*
 * Carries the license containers affected by a change. The list starts empty rather than null.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Monitor
{
    public class LicensingChangeArgs
    {
        public IEnumerable<LicenseModel> Containers { get; set; }

        public LicensingChangeArgs()
        {
            Containers = new List<LicenseModel>();
        }
    }
}
