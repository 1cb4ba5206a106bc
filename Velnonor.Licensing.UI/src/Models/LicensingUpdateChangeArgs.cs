/*
 * Carries previous and current pairs of licence containers; the collection stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.UI.Models;

public class LicensingUpdateChangeArgs
{
    public IEnumerable<LicenseContainerUpdate> Containers { get; set; }
}
