using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using ChassisExample.Controllers.V1;
using Microsoft.AspNetCore.Mvc.Versioning.Conventions;
using VELNONOR.Chassis.Host;
using VELNONOR.Chassis.Host.StructureMap.Extensions;
using VELNONOR.Chassis.Host.Swagger;
using VELNONOR.Chassis.Host.Swagger.Extensions;

namespace ChassisExample
{
    public static class Program
    {
        // Serves GET api/health and the notes controller (API version 1.0, taken from its namespace), on the
        // StructureMap container that holds the note store; in Development the API document too
        // (/swagger/v1/swagger.json).
        public static async Task<int> Main(string[] args)
        {
            using var host = new ChassisHostBuilder(args).ForWebApi()
                .SetControllersFromAssemblies(new List<Assembly> { typeof(Program).Assembly })
                .SetApiVersioning(options => options.Conventions.Add(new VersionByNamespaceConvention()))
                .SetVersionedApiExplorer(options => options.GroupNameFormat = "'v'VVV")
                .SetFluentValidation()
                .AddServices(services => services.SetSwaggerVersioned<DefaultSwaggerOptions>())
                .SetStructureMapContainer(container => container.Configure(x => x.For<NoteStore>().Singleton().Use<NoteStore>()))
                .Build();

            return await host.RunAsync();
        }
    }
}
