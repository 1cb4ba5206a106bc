using Microsoft.Extensions.DependencyInjection;
using FluentValidation.AspNetCore;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Reflection;

namespace VELNONOR.Chassis.Host.Validation.Extensions
{
    /// <summary>
    /// Extensions for <see cref="FluentValidation"/>.
    /// </summary>
    public static class FluentValidationExtensions
    {
        /// <summary>
        /// Adds <see cref="FluentValidation"/> services for the application service.
        /// </summary>
        /// <param name="mvcBuilder">The <see cref="IMvcBuilder"/>.</param>
        /// <param name="mvcConfiguration">Configuration for built-in validation.</param>
        /// <returns>The <see cref="IMvcBuilder"/>.</returns>
        public static IMvcBuilder AddFluentValidationWithCompability(this IMvcBuilder mvcBuilder,
                                                                           Action<FluentValidationMvcConfiguration> mvcConfiguration = null)
        {
            // The default applies only when no configuration is passed; a caller's action replaces
            // it entirely, so assembly scanning and child validation must then be set by the
            // caller.
            mvcConfiguration = mvcConfiguration ?? ((config) =>
            {
                // Rules are found in the entry assembly, the running application, not this
                // library; validators defined elsewhere are not registered.
                config.RegisterValidatorsFromAssembly(Assembly.GetEntryAssembly());
                config.ImplicitlyValidateChildProperties = true;
            });

            // The compatibility level is set on every call, whichever configuration was used.
            return mvcBuilder
                        .AddFluentValidation(mvcConfiguration)
                        .SetCompatibilityVersion(CompatibilityVersion.Version_3_0);

        }
    }
}
