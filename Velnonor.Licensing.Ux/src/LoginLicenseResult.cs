/*
 * Carries the result of a login: success, license type, license status and expiration date go to
 * LoginResultBase, while host details, the logged-in product ids and a map of integer feature keys
 * to flags are kept in properties that only this constructor sets.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core;

namespace Velnonor.Licensing.Ux
{
  public class LoginLicenseResult : LoginResultBase
  {
    public LoginLicenseResult(bool success, string hostName, int hostScope, string hostKeyId, int hostKeyType, string loggedInProductId, string loggedInProductEmsId, IReadOnlyDictionary<int, bool> loggedInFeatures, LicenseType licenseType, DateTime expirationDate, LicenseStatus licenseStatus)
      : base(success, licenseType, licenseStatus, expirationDate)
    {
      HostName = hostName;
      HostScope = hostScope;
      HostKeyId = hostKeyId;
      HostKeyType = hostKeyType;
      LoggedInProductId = loggedInProductId;
      LoggedInProductEmsId = loggedInProductEmsId;
      // No argument is checked here, so a null host name, product id or feature map is stored as
      // given.
      LoggedInFeatures = loggedInFeatures;
    }

    public string HostName { get; private set; }
    public int HostScope { get; private set; }
    public string HostKeyId { get; private set; }
    public int HostKeyType { get; private set; }
    public string LoggedInProductId { get; private set; }
    public string LoggedInProductEmsId { get; private set; }
    public IReadOnlyDictionary<int, bool> LoggedInFeatures { get; private set; }
  }
}
