/*
 * Checks a bound WebApiInfo section and throws ArgumentNullException at the first blank field, in
 * the order Name, Description, DisplayName, TeamContactEmail, TeamContactName; Version is not
 * checked. WebApiHostStartup runs it before it registers any services.
 */
namespace VELNONOR.Chassis.Host.Configurations.Validator;
internal class WebApiInfoConfigValidator
{
    private readonly WebApiInfo _webApiInfoConfig;

    public WebApiInfoConfigValidator(WebApiInfo webApiInfoConfig)
    {
        _webApiInfoConfig = webApiInfoConfig;
    }

    internal void Validate()
    {
        // Only the first blank field is reported, because each throw ends validation.
        if (string.IsNullOrWhiteSpace(_webApiInfoConfig.Name))
        {
            ThrowArgumentNullException(nameof(_webApiInfoConfig.Name));
        }
        if (string.IsNullOrWhiteSpace(_webApiInfoConfig.Description))
        {
            ThrowArgumentNullException(nameof(_webApiInfoConfig.Description));
        }
        if (string.IsNullOrWhiteSpace(_webApiInfoConfig.DisplayName))
        {
            ThrowArgumentNullException(nameof(_webApiInfoConfig.DisplayName));
        }
        if (string.IsNullOrWhiteSpace(_webApiInfoConfig.TeamContactEmail))
        {
            ThrowArgumentNullException(nameof(_webApiInfoConfig.TeamContactEmail));
        }
        if (string.IsNullOrWhiteSpace(_webApiInfoConfig.TeamContactName))
        {
            ThrowArgumentNullException(nameof(_webApiInfoConfig.TeamContactName));
        }
    }

    private static void ThrowArgumentNullException(string parameter)
    {
        // The message is prefixed AppInfo, e.g. "Missing AppInfo configuration parameter:
        // DisplayName."
        throw new ArgumentNullException($"Missing AppInfo configuration parameter: {parameter}.");
    }
}
