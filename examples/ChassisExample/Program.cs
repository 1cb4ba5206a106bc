using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Versioning.Conventions;
using VELNONOR.Chassis.Host;

namespace ChassisExample
{
    public static class Program
    {
        // Serves GET api/health and the notes controller (API version 1.0, taken from its namespace).
        public static async Task<int> Main(string[] args)
        {
            using var host = new ChassisHostBuilder(args).ForWebApi()
                .SetControllersFromAssemblies(new List<Assembly> { typeof(Program).Assembly })
                .SetApiVersioning(options => options.Conventions.Add(new VersionByNamespaceConvention()))
                .SetVersionedApiExplorer(options => options.GroupNameFormat = "'v'VVV")
                .SetFluentValidation()
                .Build();

            return await host.RunAsync();
        }
    }
}
