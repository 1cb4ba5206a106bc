namespace Velnonor.Licensing.Server.Logic;

/// <summary>
/// Values of the activation and update server's ResultStatus field.
/// </summary>
internal static class LicenseApiResultStatus
{
    public const int Success = 0;

    /// <summary>
    /// A failed request; SystemMessage says why (as 002's client marks one).
    /// </summary>
    public const int Fail = 2;
}
