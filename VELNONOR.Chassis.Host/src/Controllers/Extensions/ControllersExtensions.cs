/*
 * Registers MVC and adds the given assemblies plus the entry assembly as application parts, so
 * controllers in any of them are discovered and built by the container.
 */
namespace VELNONOR.Chassis.Host.Controllers.Extensions;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

public static class ControllersExtensions
{
    public static IMvcBuilder AddControllers(
        this IServiceCollection services,
        IList<Assembly>? assemblies,
        Action<MvcOptions>? mvcOptions = null)
    {
        // A copy, so the caller's list (which may be fixed-size) is left as it was.
        assemblies = assemblies == null ? new List<Assembly>() : new List<Assembly>(assemblies);

        // The entry assembly is always appended, so a null list still yields its controllers.
        assemblies.Add(Assembly.GetEntryAssembly()!);

        var mvcBuilder = mvcOptions == null
                          ? services.AddMvc()
                          : services.AddMvc(mvcOptions);

        foreach (var assembly in assemblies) mvcBuilder.AddApplicationPart(assembly);

        // Controllers are registered as services, so the container constructs them and resolves
        // their dependencies.
        return mvcBuilder.AddControllersAsServices();
    }
}
