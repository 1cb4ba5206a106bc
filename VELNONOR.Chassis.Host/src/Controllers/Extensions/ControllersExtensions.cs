namespace VELNONOR.Chassis.Host.Controllers.Extensions;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

public static class ControllersExtensions
{
    /// <summary>
    /// Controllers always come from the entry assembly in addition to any listed assemblies.
    /// </summary>
    public static IMvcBuilder AddControllers(
        this IServiceCollection services,
        IList<Assembly>? assemblies,
        Action<MvcOptions>? mvcOptions = null)
    {
        if (assemblies == null) assemblies = new List<Assembly>();    

        // Adds to the caller's list, so the entry assembly is appended to the shared static list
        // on each call.
        assemblies.Add(Assembly.GetEntryAssembly()!);

        var mvcBuilder = mvcOptions == null
                          ? services.AddMvc()
                          : services.AddMvc(mvcOptions);

        foreach (var assembly in assemblies) mvcBuilder.AddApplicationPart(assembly);

        // Resolves controllers from the container, so their dependencies follow the service
        // lifetimes registered there.
        return mvcBuilder.AddControllersAsServices();
    }
}
