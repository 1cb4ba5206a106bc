/*
 * Checks a bound Gatekeeper section and throws ArgumentNullException when AuthorityEndPoint is
 * null, empty or only whitespace.
 */
namespace VELNONOR.Chassis.Host.Configurations.Validator;
internal class GatekeeperConfigValidator
{
    private readonly Gatekeeper _gatekeeperConfig;

    public GatekeeperConfigValidator(Gatekeeper gatekeeperConfig)
    {
        _gatekeeperConfig = gatekeeperConfig;
    }

    internal void Validate()
    {
        if (string.IsNullOrWhiteSpace(_gatekeeperConfig.AuthorityEndPoint))
        {
            ThrowArgumentNullException(nameof(_gatekeeperConfig.AuthorityEndPoint));
        }
    }

    private static void ThrowArgumentNullException(string parameter)
    {
        // The text is the single-string constructor's argument and reads, e.g., "Missing
        // Gatekeeper configuration parameter: AuthorityEndPoint."
        throw new ArgumentNullException($"Missing {nameof(Gatekeeper)} configuration parameter: {parameter}.");
    }
}
