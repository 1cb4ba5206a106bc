/*
 * Tests the Files SDK against a local Files API server. One fixture is shared by the test class:
 * it starts the server once and holds an SDK container that the configuration points at that
 * server. AddFilesApiSdk can also build a separate container with another client secret. This lets
 * a test use a client without valid credentials while the shared clients stay unchanged.
 */
using System;
using System.Collections.Generic;
using System.Net;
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
using Xunit;

namespace Velnonor.Tests.FilesApiSdk
{
    // The Files API stand-in on a free 127.0.0.1 port, and the SDK joined as the example joins it.
    public sealed class FilesApiFixture : IAsyncLifetime
    {
        internal FilesApiServer Server { get; } = new FilesApiServer();
        internal ServiceProvider Clients { get; private set; }

        /// <summary>
        /// Each call builds a separate container. ApiUrl and Authority both point to the same
        /// server, so that server answers both the token requests and the API calls.
        /// </summary>
        internal ServiceProvider AddFilesApiSdk(string clientSecret) =>
            new ServiceCollection().AddFilesApiSdk(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["FilesSdkCredentials:ApiUrl"] = Server.Url,
                ["FilesSdkCredentials:Authority"] = Server.Url,
                ["FilesSdkCredentials:ClientId"] = "files-tests",
                ["FilesSdkCredentials:ClientSecret"] = clientSecret
            }).Build()).BuildServiceProvider();

        public async Task InitializeAsync()
        {
            await Server.StartAsync();
            // The clients are built only after the server has started, because their configuration
            // reads Server.Url.
            Clients = AddFilesApiSdk("secret");
        }

        public async Task DisposeAsync()
        {
            // The clients are disposed first and the server second, which is the reverse of the
            // order in which they were created.
            await Clients.DisposeAsync();
            await Server.DisposeAsync();
        }
    }

    public class FilesApiSdkTests : IClassFixture<FilesApiFixture>
    {
        private readonly FilesApiFixture _fixture;

        public FilesApiSdkTests(FilesApiFixture fixture) => _fixture = fixture;

        private IFilesContextApi FilesContext(ServiceProvider clients) => clients.GetRequiredService<IFilesSdkClient>().FilesContext;

        [Fact]
        public async Task Authenticated_client_creates_a_file_context_and_reads_it_back()
        {
            // Uses the client with the secret "secret", so the create request carries a token.
            var created = await FilesContext(_fixture.Clients).CreateAsync(new CreateFileContextCommandApi { Name = "Drawings" }, CancellationToken.None);
            Assert.True(created.IsSuccessStatusCode);

            var read = await FilesContext(_fixture.Clients).GetByIdAsync(created.Content.Id, CancellationToken.None);
            Assert.True(read.IsSuccessStatusCode);
            Assert.Equal("Drawings", read.Content.Name);
        }

        [Fact]
        public async Task Monitor_check_answers_where_no_token_is_had()
        {
            // The empty secret gives a client that cannot get a token. `await using` disposes this
            // extra container when the test ends, and the fixture's container is left alone.
            await using var clients = _fixture.AddFilesApiSdk("");

            var health = await clients.GetRequiredService<IMonitorApi>().CheckAsync(CancellationToken.None);
            Assert.Equal("Healthy", health.Content);
            var refused = await FilesContext(clients).CreateAsync(new CreateFileContextCommandApi { Name = "Drawings" }, CancellationToken.None);
            // The same client that got an answer from the monitor check is refused with 401 when
            // it tries to create.
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        }

        [Fact]
        public async Task Not_found_answer_makes_EnsureSuccessStatusCodeAsync_throw()
        {
            // A new Guid matches no context, so the server answers 404. That answer comes back as
            // a response and is not thrown.
            var response = await FilesContext(_fixture.Clients).GetByIdAsync(Guid.NewGuid(), CancellationToken.None);

            // Only EnsureSuccessStatusCodeAsync turns the failed status into a Refit.ApiException,
            // which keeps the status code.
            var exception = await Assert.ThrowsAsync<Refit.ApiException>(() => response.EnsureSuccessStatusCodeAsync());
            Assert.Equal(HttpStatusCode.NotFound, exception.StatusCode);
        }
    }
}
