// Stand-in for the Files API web service and its sign-in authority (not rebuilt here), on 127.0.0.1 and a
// free port: the chassis health route, a client-credentials token endpoint, and the version 1 routes that
// the Files API SDK (003) calls, over an in-memory store keyed by the resource's path; a file context's
// configurations are the last ones upserted, and its tokens are issued on request.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Files.Api
{
    public sealed class FilesApiServer : IAsyncDisposable
    {
        private const string Root = "/api/v1";
        private readonly WebApplication _app;
        private readonly ConcurrentDictionary<string, JsonObject> _store = new();
        private readonly ConcurrentDictionary<string, string> _clientsByToken = new();

        /// <summary>Base address of the API and of the authority, known once started.</summary>
        public string Url => _app.Urls.First();

        public FilesApiServer()
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            _app = builder.Build();
            _app.Urls.Add("http://127.0.0.1:0");

            _app.MapGet("/api/health", () => "Healthy");
            _app.MapPost("/connect/token", Token);

            var api = _app.MapGroup(Root).AddEndpointFilter(async (context, next) =>
            {
                var authorization = context.HttpContext.Request.Headers.Authorization.ToString();
                return authorization.StartsWith("Bearer ") && _clientsByToken.ContainsKey(authorization.Substring("Bearer ".Length))
                    ? await next(context)
                    : Results.Unauthorized();
            });
            api.MapPost("/cdns", Create);
            api.MapGet("/cdns/{id:guid}", Get);
            api.MapPost("/cdns/{cdnId:guid}/credentials", Create);
            api.MapGet("/cdns/{cdnId:guid}/credentials/{id:guid}", Get);
            api.MapPut("/cdn-configurations", Upsert);
            api.MapPost("/storages", Create);
            api.MapGet("/storages/{id:guid}", Get);
            api.MapPost("/storages/{storageId:guid}/credentials", Create);
            api.MapGet("/storages/{storageId:guid}/credentials/{id:guid}", Get);
            api.MapPut("/storage-configurations", Upsert);
            api.MapPost("/file-contexts", Create);
            api.MapGet("/file-contexts/{id:guid}", Get);
            api.MapPost("/file-contexts/{fileContextId:guid}/files", Create);
            api.MapGet("/file-contexts/{fileContextId:guid}/files/{id:guid}", Get);
            // The query objects carry no members that the SDK sets, so both lists answer every file of the context.
            api.MapGet("/file-contexts/{fileContextId:guid}/files", (Guid fileContextId) => Files(fileContextId));
            api.MapGet("/file-contexts/{fileContextId:guid}/files/differential", (Guid fileContextId) => Files(fileContextId));
            // The upsert commands name no file context, so a known context answers the last configuration of that kind.
            api.MapGet("/file-contexts/{fileContextId:guid}/storage-configuration", (Guid fileContextId) => Configuration(fileContextId, "/storage-configurations"));
            api.MapGet("/file-contexts/{fileContextId:guid}/storage-token", (Guid fileContextId) => FileContextToken(fileContextId));
            api.MapGet("/file-contexts/{fileContextId:guid}/cdn-configuration", (Guid fileContextId) => Configuration(fileContextId, "/cdn-configurations"));
            api.MapGet("/file-contexts/{fileContextId:guid}/cdn-token", (Guid fileContextId) => FileContextToken(fileContextId));
        }

        public Task StartAsync() => _app.StartAsync();

        public ValueTask DisposeAsync() => _app.DisposeAsync();

        // Client credentials with Basic authentication: any client id with a non-empty secret gets a bearer token.
        private async Task<IResult> Token(HttpRequest request)
        {
            var form = await request.ReadFormAsync();
            var authorization = request.Headers.Authorization.ToString();
            var client = authorization.StartsWith("Basic ")
                ? Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring("Basic ".Length))).Split(':', 2).Select(WebUtility.UrlDecode).ToArray()
                : Array.Empty<string>();
            if (form["grant_type"] != "client_credentials" || client.Length != 2 || client[0].Length == 0 || client[1].Length == 0)
                return Results.Json(new { error = "invalid_client" }, statusCode: 400);
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            _clientsByToken[token] = client[0];
            return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 3600 });
        }

        private static string Key(HttpRequest request) => request.Path.Value.TrimEnd('/').ToLowerInvariant();

        // Stores the body under a new id below the collection (whose parent must exist) and answers it.
        private async Task<IResult> Create(HttpRequest request)
        {
            var collection = Key(request);
            var parent = collection.Substring(0, collection.LastIndexOf('/'));
            if (parent != Root && !_store.ContainsKey(parent))
                return Results.NotFound();
            var item = await JsonNode.ParseAsync(request.Body) as JsonObject ?? new JsonObject();
            var id = Guid.NewGuid().ToString();
            item["id"] = id;
            _store[collection + "/" + id] = item;
            return Results.Created(collection + "/" + id, item);
        }

        private IResult Get(HttpRequest request) =>
            _store.TryGetValue(Key(request), out var item) ? Results.Json(item) : Results.NotFound();

        private async Task<IResult> Upsert(HttpRequest request)
        {
            var item = await JsonNode.ParseAsync(request.Body) as JsonObject ?? new JsonObject();
            _store[Key(request)] = item;
            return Results.Json(item);
        }

        private static string FileContext(Guid fileContextId) => Root + "/file-contexts/" + fileContextId;

        private IResult Configuration(Guid fileContextId, string kind) =>
            _store.ContainsKey(FileContext(fileContextId)) && _store.TryGetValue(Root + kind, out var configuration)
                ? Results.Json(configuration)
                : Results.NotFound();

        // A new random token, issued to the file context named.
        private IResult FileContextToken(Guid fileContextId) =>
            _store.ContainsKey(FileContext(fileContextId))
                ? Results.Json(new { fileContextId, token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)) })
                : Results.NotFound();

        private IResult Files(Guid fileContextId)
        {
            var context = FileContext(fileContextId);
            if (!_store.ContainsKey(context))
                return Results.NotFound();
            var prefix = context + "/files/";
            return Results.Json(_store.Where(entry => entry.Key.StartsWith(prefix)).Select(entry => entry.Value).ToArray());
        }
    }
}
