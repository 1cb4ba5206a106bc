/*
 * Stamps every telemetry item with the web API's configured name as the cloud role, the value of
 * the MY_POD_NAME environment variable as the role instance, and the configured version.
 */
using System;
using VELNONOR.Chassis.Host.Configurations;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Options;

namespace VELNONOR.Chassis.Host.Monitoring.Telemetry
{
    public class AppTelemetryInitializer : ITelemetryInitializer
    {
        private const string POD_NAME_ENV_KEY = "MY_POD_NAME";
        private readonly WebApiInfo _webApiInfoConfig;

        public AppTelemetryInitializer(IOptions<WebApiInfo> appInfoConfig)
        {
            _webApiInfoConfig = appInfoConfig.Value;
        }

        public void Initialize(ITelemetry telemetry)
        {
            telemetry.Context.Cloud.RoleName = _webApiInfoConfig.Name;

            // The variable is read again for each item. When it is unset or empty, the role
            // instance is left unchanged; the version is likewise skipped when empty.
            var podName = Environment.GetEnvironmentVariable(POD_NAME_ENV_KEY);
            if (!string.IsNullOrEmpty(podName))
            {
                telemetry.Context.Cloud.RoleInstance = podName;
            }

            if (!string.IsNullOrEmpty(_webApiInfoConfig.Version))
            {
                telemetry.Context.Component.Version = _webApiInfoConfig.Version;
            }
        }
    }
}
