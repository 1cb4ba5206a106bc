/*
 * Update state of one container: none, queued or updating.
 */
namespace Velnonor.Licensing.Server.Models;

///<exclude/>
public enum UpdateManagerLicenseStatus
{
    None,
    Queued,
    Updating
}
