/*
 * Flag values 1, 16 and 256 combine bitwise, e.g. RemoteDesktop|Network is 17.
 */
using System;

namespace Velnonor.Licensing.Core.Infrastructure
{
    [Flags]
    public enum LicenseFeatureAccessibility
    {
        None = 0,
        RemoteDesktop = 1,
        Network = 16,
        VirtualMachine = 256
    }
}
