/*
 * Starts one web API host of the OrdersController below, backed by a local sign-in service, and
 * builds named token clients plus a Refit client that call it. Tests send requests through them to
 * check the health route, the status and error body each failure maps to, and which scope allows
 * which verb. Other tests build short-lived hosts of their own on fresh URLs, each stopped by a
 * hosted service with a known exit code, to check what RunAsync returns. The rest check the token
 * backchannel's certificate, configuration callbacks, forwarded headers and GDPR monitoring
 * without consent.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reactive.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.Extensibility;
using GDPR.Core;
using IdentityModel.AspNetCore.AccessTokenManagement;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Refit;
using VELNONOR.Chassis.Host;
using VELNONOR.Chassis.Host.Hosting;
using VELNONOR.Chassis.Host.Monitoring;
using VELNONOR.Chassis.Host.Contracts.Hosting;
using VELNONOR.Chassis.Host.Contracts.Hosting.WebApi;
using VELNONOR.Chassis.Host.Contracts.Monitoring;
using VELNONOR.Chassis.Host.Contracts.Termination;
using VELNONOR.Chassis.Host.StructureMap.Extensions;
using VELNONOR.Chassis.HttpClient.Authentication;
using VELNONOR.Chassis.HttpClient.Authentication.Extensions;
using VELNONOR.Chassis.HttpClient.SDK;
using Velnonor.Tests.Chassis.V1;
using Xunit;

namespace Velnonor.Tests.Chassis
{
    public interface IOrdersApi
    {
        /// <summary>
        /// Refit generates the implementation: Create posts the order as the request body and reads
        /// the answer back as an Order.
        /// </summary>
        [Post("/api/v1/orders")]
        Task<Order> Create([Body] Order order);
    }

    /// <summary>
    /// Hosted service that ends the host with a fixed exit code once it has started.
    /// </summary>
    public sealed class TerminateOnStart : IHostedService
    {
        private readonly IHostTerminationTrigger _trigger;
        private readonly IHostApplicationLifetime _lifetime;
        /// <summary>
        /// Set to 7 by the RunAsync test and, through StructureMap's Ctor&lt;int&gt;().Is(5), to 5
        /// by the container test.
        /// </summary>
        private readonly int _exitCode;

        public TerminateOnStart(IHostTerminationTrigger trigger, IHostApplicationLifetime lifetime, int exitCode)
        {
            _trigger = trigger;
            _lifetime = lifetime;
            _exitCode = exitCode;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // The callback runs only once the host reports it has started, so termination follows
            // a finished startup instead of interrupting StartAsync.
            _lifetime.ApplicationStarted.Register(() => _trigger.Terminate(_exitCode));
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }

    // One DefaultWebApi host of the test controller, a local sign-in service, and the clients of 009 and 010.
    public sealed class ChassisFixture : IAsyncLifetime
    {
        /// <summary>
        /// Sign-in service shared by the fixture's host, its clients and the hosts that single
        /// tests build.
        /// </summary>
        internal LocalAuthority Authority { get; } = new LocalAuthority("orders");
        /// <summary>
        /// Each host gets its own URL from FreeUrl, so a test's extra host does not collide with
        /// this one.
        /// </summary>
        internal string ApiUrl { get; } = LocalAuthority.FreeUrl();
        /// <summary>
        /// Holds the "reader" and "writer" HTTP clients and the IOrdersApi Refit client; null until
        /// InitializeAsync has run.
        /// </summary>
        internal ServiceProvider Clients { get; private set; }
        private IChassisHost _host;

        /// <summary>
        /// Command-line pairs read as configuration; "--urls" and its value are separate items,
        /// while the others use the key=value form.
        /// </summary>
        internal static string[] Args(string url, string authority) => new[]
        {
            "--urls", url, "--Gatekeeper:AuthorityEndPoint=" + authority, "--AppSecurity:Audience=orders",
            "--WebApiInfo:Name=orders", "--WebApiInfo:DisplayName=Orders", "--WebApiInfo:Description=Orders API",
            "--WebApiInfo:TeamContactName=Team", "--WebApiInfo:TeamContactEmail=team@localhost"
        };

        /// <summary>
        /// Shared by the fixture and several tests, which may add services or a container before
        /// calling Build.
        /// </summary>
        internal static IWebApiHostBuilder DefaultWebApi(string url, string authority) =>
            new ChassisHostBuilder(Args(url, authority))
            .DefaultWebApi()
            .SetControllersFromAssemblies(new List<Assembly> { typeof(OrdersController).Assembly })
            .AddServices(services =>
            {
                // PostConfigure runs after every Configure call, so this setting on the "token"
                // scheme holds whatever the chassis configured, letting the bearer handler fetch
                // metadata from an authority that is not on HTTPS.
                services.PostConfigure<JwtBearerOptions>("token", options => options.RequireHttpsMetadata = false);
                // No telemetry module may reach out of this machine from a test.
                services.RemoveAll<ITelemetryModule>();
            });

        /// <summary>
        /// Order matters: the authority must be up before the host validates tokens against it, and
        /// the clients need both URLs.
        /// </summary>
        public async Task InitializeAsync()
        {
            await Authority.StartAsync();
            _host = DefaultWebApi(ApiUrl, Authority.Url).Build();
            // RunAsync completes only when the host stops, so it is left running and not awaited.
            _ = _host.RunAsync();

            var services = new ServiceCollection();
            // "reader" gets only orders.read and "writer" only orders.write; the scope tests
            // depend on this split.
            services.AddClientsManagement(Authority.Url,
                new List<CredentialsTokenRequest> { new("reader", "reader", "secret", new[] { "orders.read" }), new("writer", "writer", "secret", new[] { "orders.write" }) },
                new List<ClientInfo> { new("reader", ApiUrl, "reader"), new("writer", ApiUrl, "writer") });
            // The Refit client borrows the "writer" credentials, so its POST is allowed.
            services.AddRefitClientAuthenticated<IOrdersApi>("writer").ConfigureHttpClient(client => client.BaseAddress = new Uri(ApiUrl));
            Clients = services.BuildServiceProvider();

            using var probe = new HttpClient();
            // Polls up to 100 times, 100 ms apart (about ten seconds); any answer, whatever its
            // status, ends the wait, and after 100 failures initialization finishes anyway.
            for (var i = 0; i < 100; i++)
            {
                try { await probe.GetAsync(ApiUrl + "/api/health"); return; }
                catch (HttpRequestException) { await Task.Delay(100); }
            }
        }

        public async Task DisposeAsync()
        {
            // Disposed in reverse order of starting, so the authority goes last.
            _host.Dispose();
            await Clients.DisposeAsync();
            await Authority.DisposeAsync();
        }
    }

    public class ChassisHostTests : IClassFixture<ChassisFixture>
    {
        private readonly ChassisFixture _fixture;

        public ChassisHostTests(ChassisFixture fixture) => _fixture = fixture;

        /// <summary>
        /// "anonymous" gets a plain client with no token; any other name comes from the factory
        /// registrations the fixture made.
        /// </summary>
        private HttpClient Client(string name) => name == "anonymous"
            ? new HttpClient { BaseAddress = new Uri(_fixture.ApiUrl) }
            : _fixture.Clients.GetRequiredService<IHttpClientFactory>().CreateClient(name);

        /// <summary>
        /// A null body means a GET of order 1; any other body is POSTed as JSON.
        /// </summary>
        private Task<HttpResponseMessage> Send(string client, string body) => body == null
            ? Client(client).GetAsync("api/v1/orders/1")
            : Client(client).PostAsync("api/v1/orders", new StringContent(body, Encoding.UTF8, "application/json"));

        [Fact]
        public async Task Host_answers_its_health_route()
        {
            using var client = new HttpClient();
            Assert.Equal("Healthy", await client.GetStringAsync(_fixture.ApiUrl + "/api/health"));
        }

        /// <summary>
        /// Ids 404, 409 and -1 reach the controller's throwing arms; the last row leaves out Item,
        /// so model validation rejects it before Post runs. The 409 row checks only the message
        /// fragment of the body.
        /// </summary>
        [Theory]
        [InlineData("{\"id\":404,\"item\":\"pen\"}", HttpStatusCode.NotFound, "{\"fieldName\":\"Entity\",\"message\":\"Order 404 not found.\"}")]
        [InlineData("{\"id\":409,\"item\":\"pen\"}", HttpStatusCode.Conflict, "\"message\":\"Order 409 already exists.\"")]
        [InlineData("{\"id\":-1,\"item\":\"pen\"}", HttpStatusCode.BadRequest, "{\"fieldName\":\"Id\",\"message\":\"Id must be positive.\"}")]
        [InlineData("{\"id\":2}", HttpStatusCode.BadRequest, "{\"fieldName\":\"Item\",\"message\":\"The Item field is required.\"}")]
        public async Task Failures_answer_with_their_status_and_errors(string body, HttpStatusCode status, string error)
        {
            using var response = await Send("writer", body);
            Assert.Equal(status, response.StatusCode);
            Assert.Contains(error, await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// A token lacking the needed scope gives 403, while no token at all gives 401; reader may
        /// only GET and writer may only POST.
        /// </summary>
        [Theory]
        [InlineData("reader", null, HttpStatusCode.OK)]
        [InlineData("reader", "{\"id\":3,\"item\":\"pen\"}", HttpStatusCode.Forbidden)]
        [InlineData("writer", "{\"id\":3,\"item\":\"pen\"}", HttpStatusCode.OK)]
        [InlineData("writer", null, HttpStatusCode.Forbidden)]
        [InlineData("anonymous", null, HttpStatusCode.Unauthorized)]
        public async Task Scopes_grant_and_deny_reads_and_writes(string client, string body, HttpStatusCode status)
        {
            using var response = await Send(client, body);
            Assert.Equal(status, response.StatusCode);
        }

        [Fact]
        public async Task Refit_client_sends_the_managed_token()
        {
            // Id 5 falls to the controller's default arm, which echoes the order back.
            var order = await _fixture.Clients.GetRequiredService<IOrdersApi>().Create(new Order { Id = 5, Item = "pen" });
            Assert.Equal("pen", order.Item);
        }

        [Fact]
        public async Task RunAsync_returns_the_exit_code_Terminate_set()
        {
            using var host = ChassisFixture.DefaultWebApi(LocalAuthority.FreeUrl(), _fixture.Authority.Url)
                .AddServices(services => services.AddHostedService(p => new TerminateOnStart(
                    p.GetRequiredService<IHostTerminationTrigger>(), p.GetRequiredService<IHostApplicationLifetime>(), 7)))
                .Build();
            // Environment.ExitCode is put back to 0 whatever happens, so 7 does not remain the
            // test process's exit code.
            try { Assert.Equal(7, await host.RunAsync()); }
            finally { Environment.ExitCode = 0; }
        }

        [Fact]
        public async Task StructureMap_container_runs_the_host()
        {
            // The container resolves the trigger and lifetime itself; only the int argument has to
            // be given.
            using var host = ChassisFixture.DefaultWebApi(LocalAuthority.FreeUrl(), _fixture.Authority.Url)
                .SetStructureMapContainer(container => container.Configure(x => x.For<IHostedService>().Add<TerminateOnStart>().Ctor<int>().Is(5)))
                .Build();
            try { Assert.Equal(5, await host.RunAsync()); }
            finally { Environment.ExitCode = 0; }
        }

        /// <summary>
        /// Uses ForWebApi and an array of assemblies where the other hosts use DefaultWebApi and a
        /// List.
        /// </summary>
        [Fact]
        public async Task Host_starts_with_an_array_of_controller_assemblies_and_no_versioned_explorer()
        {
            // The startup settings are static: null takes back the explorer that earlier hosts set.
            using var host = new ChassisHostBuilder(ChassisFixture.Args(LocalAuthority.FreeUrl(), _fixture.Authority.Url))
                .ForWebApi()
                .SetControllersFromAssemblies(new[] { typeof(OrdersController).Assembly })
                .SetVersionedApiExplorer(null)
                .AddServices(services => services.AddHostedService(p => new TerminateOnStart(
                    p.GetRequiredService<IHostTerminationTrigger>(), p.GetRequiredService<IHostApplicationLifetime>(), 3)))
                .Build();
            try { Assert.Equal(3, await host.RunAsync()); }
            finally { Environment.ExitCode = 0; }
        }

        [Fact]
        public async Task Requests_forwarded_as_https_by_a_local_proxy_are_not_redirected()
        {
            var url = LocalAuthority.FreeUrl();
            // Setting HttpsPort gives HTTPS redirection a port to send plain-HTTP requests to,
            // which makes the missing redirect meaningful.
            using var host = ChassisFixture.DefaultWebApi(url, _fixture.Authority.Url)
                .AddServices(services => services.Configure<HttpsRedirectionOptions>(options => options.HttpsPort = 443))
                .Build();
            _ = host.RunAsync();
            // With redirects not followed, a redirect would arrive as a 3xx status and fail the
            // assertion.
            using var proxy = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            proxy.DefaultRequestHeaders.Add("X-Forwarded-Proto", "https");
            HttpResponseMessage response = null;
            for (var i = 0; i < 100 && response == null; i++)
            {
                try { response = await proxy.GetAsync(url + "/api/health"); }
                catch (HttpRequestException) { await Task.Delay(100); }
            }
            // If the host never answered, response stays null and this line fails the test with a
            // null reference.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }

        [Fact]
        public void Token_backchannel_carries_the_certificate_of_a_later_request()
        {
            using var rsa = RSA.Create(2048);
            // The PFX password equals the "mtls" credential's secret, which is how that request
            // carries both the certificate and its password.
            var pfx = new CertificateRequest("CN=orders-mtls", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1)).Export(X509ContentType.Pfx, "pfx-secret");
            var services = new ServiceCollection();
            services.AddAccessTokenManagement(_fixture.Authority.Url, new List<CredentialsTokenRequest>
                { new("reader", "reader", "secret"), new("mtls", "mtls", "pfx-secret", pfx) });
            using var provider = services.BuildServiceProvider();
            var handler = provider.GetRequiredService<IHttpMessageHandlerFactory>().CreateHandler(AccessTokenManagementDefaults.BackChannelHttpClientName);
            while (handler is DelegatingHandler delegating) handler = delegating.InnerHandler;
            // The certificate of the second request, not the first, must be on the backchannel,
            // and exactly once.
            Assert.Single(Assert.IsType<HttpClientHandler>(handler).ClientCertificates);
        }

        [Fact]
        public void Service_callbacks_read_the_configuration_added_to_the_builder()
        {
            string region = null;
            // Only Build is called: the service callback runs during building and records the
            // value it reads.
            using var host = new BasicHostBuilder(new string[0])
                .AddBuilderConfigurations(builder => builder.ConfigureAppConfiguration(config =>
                    config.AddInMemoryCollection(new Dictionary<string, string> { ["Orders:Region"] = "north" })))
                .AddServices((configuration, _) => region = configuration["Orders:Region"])
                .Build();
            Assert.Equal("north", region);
        }

        [Fact]
        public void Monitoring_stays_off_without_blocking_while_no_consent_has_arrived()
        {
            // The consent client below never emits, so no consent ever arrives.
            var synchronizer = new GdprStateSynchronizer(new SilentConsentClient(), Options.Create(new MonitorOptions { AppName = "orders" }));
            var read = Task.Run(() => synchronizer.IsMonitoringEnabled);
            // The read must return within five seconds and report monitoring as off.
            Assert.True(read.Wait(TimeSpan.FromSeconds(5)));
            Assert.False(read.Result);
        }

        private sealed class SilentConsentClient : IGDPRCoreClient
        {
            /// <summary>
            /// Observable.Never neither emits nor completes.
            /// </summary>
            public IObservable<(bool canFunction, bool canMonitor)> GDPRForCurrentUser(string appName) =>
                Observable.Never<(bool canFunction, bool canMonitor)>();
        }
    }
}

namespace Velnonor.Tests.Chassis.V1
{
    using System.ComponentModel.DataAnnotations;
    using Microsoft.AspNetCore.Mvc;
    using VELNONOR.Chassis.Core.Exceptions;

    public class Order
    {
        public int Id { get; set; }

        /// <summary>
        /// When Item is missing, [ApiController] answers 400 with "Item" as the field name.
        /// </summary>
        [Required]
        public string Item { get; set; }
    }

    /// <summary>
    /// A request to api/v1/orders matches because the route's apiVersion segment takes the version
    /// from the path.
    /// </summary>
    [ApiController]
    [Route("api/v{version:apiVersion}/orders")]
    public class OrdersController : ControllerBase
    {
        [HttpGet("{id}")]
        public Order Get(int id) => new Order { Id = id, Item = "pen" };

        [HttpPost]
        public Order Post(Order order) => order.Id switch
        {
            404 => throw new NotFoundException("Order 404 not found."),
            409 => throw new AlreadyExistsException("Order 409 already exists."),
            < 0 => throw new VELNONOR.Chassis.Core.Exceptions.ValidationException(new Dictionary<string, string[]> { ["Id"] = new[] { "Id must be positive." } }),
            _ => order
        };
    }
}
