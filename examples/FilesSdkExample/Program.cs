/*
 * Starts a local Files API server, points the SDK's configuration at it and builds the SDK
 * services from that configuration. It then makes three calls and prints what comes back: a
 * monitor check, a file context created and read back by its new id, and a read with a random id.
 * The service provider, declared after the server, is disposed before it when Main ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Files.Api;
using Files.Api.Contracts.V1.FileContexts.Commands.CreateFileContext;
using Files.Api.Sdk;
using Files.Api.Sdk.Apis;
using Files.Api.Sdk.DependencyInjection;
using Files.Api.Sdk.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace FilesSdkExample
{
    public static class Program
    {
        // Starts the Files API stand-in on a free 127.0.0.1 port and calls it through the SDK's clients.
        public static async Task Main()
        {
            await using var server = new FilesApiServer();
            // The server's Url is known only after StartAsync, so the configuration is built after
            // this call.
            await server.StartAsync();

            // ApiUrl and Authority both get the server's address, because the one server answers
            // both the token endpoint and the API routes.
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["FilesSdkCredentials:ApiUrl"] = server.Url,
                ["FilesSdkCredentials:Authority"] = server.Url,
                ["FilesSdkCredentials:ClientId"] = "files-example",
                ["FilesSdkCredentials:ClientSecret"] = "files-example-secret"
            }).Build();
            await using var services = new ServiceCollection().AddFilesApiSdk(configuration).BuildServiceProvider();
            var client = services.GetRequiredService<IFilesSdkClient>();

            var health = await services.GetRequiredService<IMonitorApi>().CheckAsync(CancellationToken.None);
            Console.WriteLine($"Monitor check: {(int)health.StatusCode} {health.Content}");

            // The create response is checked before its content's id is read and used for the
            // lookup.
            var created = await client.FilesContext.CreateAsync(new CreateFileContextCommandApi { Name = "Drawings" }, CancellationToken.None);
            await created.EnsureSuccessStatusCodeAsync();
            var fileContext = await client.FilesContext.GetByIdAsync(created.Content.Id, CancellationToken.None);
            await fileContext.EnsureSuccessStatusCodeAsync();
            Console.WriteLine($"File context read back: {fileContext.Content.Id} {fileContext.Content.Name}");

            // A freshly generated id matches no context created here, and its status is printed
            // rather than passed to EnsureSuccessStatusCodeAsync.
            var unknown = await client.FilesContext.GetByIdAsync(Guid.NewGuid(), CancellationToken.None);
            Console.WriteLine($"Unknown file context: {(int)unknown.StatusCode} {unknown.StatusCode}");
        }
    }
}
