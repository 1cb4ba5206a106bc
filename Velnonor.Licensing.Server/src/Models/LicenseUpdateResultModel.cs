/*
 * Carries a license id and its update outcome; update-end events deliver it to the monitor.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Server.Models;

public class LicenseUpdateResultModel
{
    public string? Id { get; set; }
    public LicenseUpdateResultStatus Status { get; set; }
}
