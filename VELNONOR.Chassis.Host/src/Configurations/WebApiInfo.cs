/*
 * Descriptive settings for the web API, bound from configuration by WebApiHostStartup; every field
 * except Version must be non-blank.
 */
namespace VELNONOR.Chassis.Host.Configurations;
public class WebApiInfo
{
    public string? Name { get; set; }
    public string? DisplayName { get; set; }
    public string? Version { get; set; }
    public string? Description { get; set; }
    public string? TeamContactName { get; set; }
    public string? TeamContactEmail { get; set; }
}
