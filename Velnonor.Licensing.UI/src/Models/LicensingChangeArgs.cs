/*
 * Carries a set of licence models; the constructor starts it as an empty list, so it is never null
 * by default.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System.Collections.Generic;

namespace Velnonor.Licensing.UI.Models;

public class LicensingChangeArgs
{
    public LicensingChangeArgs() => Containers = new List<LicenseModel>();

    public IEnumerable<LicenseModel> Containers { get; set; }

}
