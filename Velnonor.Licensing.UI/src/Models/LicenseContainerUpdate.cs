/*
 * Pairs a licence container's previous and current model; both start unset and must be assigned
 * after construction.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System.Windows;

namespace Velnonor.Licensing.UI.Models;

public class LicenseContainerUpdate
{
    public LicenseModel Previous { get; set; } = null!;
    public LicenseModel Current { get; set; } = null!;
}
