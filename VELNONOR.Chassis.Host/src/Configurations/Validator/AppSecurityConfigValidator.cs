/*
 * Checks a bound AppSecurity section and throws ArgumentNullException when Audience is null, empty
 * or only whitespace.
 */
namespace VELNONOR.Chassis.Host.Configurations.Validator;
internal class AppSecurityConfigValidator
{
    private readonly AppSecurity _appSecurityConfig;

    public AppSecurityConfigValidator(AppSecurity appSecurityConfig)
    {
        _appSecurityConfig = appSecurityConfig;
    }

    internal void Validate()
    {
        if (string.IsNullOrWhiteSpace(_appSecurityConfig.Audience))
        {
            ThrowArgumentNullException(nameof(_appSecurityConfig.Audience));
        }
    }

    private static void ThrowArgumentNullException(string parameter)
    {
        // The text is the single-string constructor's argument and reads, e.g., "Missing
        // AppSecurity configuration parameter: Audience."
        throw new ArgumentNullException($"Missing {nameof(AppSecurity)} configuration parameter: {parameter}.");
    }
}
