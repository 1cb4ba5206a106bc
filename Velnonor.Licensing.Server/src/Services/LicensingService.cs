/*
 * Serves the licensing gRPC calls that client applications make to this server. Each call finds
 * its caller through the ServerCallContext, looks up that caller's licensing client in the client
 * manager, and forwards the request to it after AutoMapper turns wire messages into domain models.
 * Initialize creates the per-caller client and subscribes it to heartbeat tracking. Shutdown
 * unsubscribes it, logs it out, disposes it and removes it. Most other calls return a default
 * reply when the caller has no client. Exceptions from login, logged-in checks and logout are
 * caught in private helpers, logged, and turned into default or failure results.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.Server;
using Velnonor.Licensing.Service.Library.ServerToApp;
using Velnonor.Licensing.Server.Clients;
using Velnonor.Licensing.Server.Helpers;
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Server.Managers.HeartBeat;
using Velnonor.Licensing.Server.Models;
using Velnonor.Licensing.Server.Monitors;
using VELNONOR.Rx.Extensions;
using Grpc.Core;
using LoginAllFeaturesReply = Velnonor.Licensing.Service.Library.Server.LoginAllFeaturesReply;
using LoginAllFeaturesRequest = Velnonor.Licensing.Service.Library.Server.LoginAllFeaturesRequest;
using FeatureLoginResult = Velnonor.Licensing.Models.FeatureLoginResult;
using LoginAnyProductReply = Velnonor.Licensing.Service.Library.Server.LoginAnyProductReply;
using LoginAnyProductRequest = Velnonor.Licensing.Service.Library.Server.LoginAnyProductRequest;
using LoginLicenseResult = Velnonor.Licensing.Models.LoginLicenseResult;
using ShowManagerReply = Velnonor.Licensing.Service.Library.Server.ShowManagerReply;
using ShowManagerRequest = Velnonor.Licensing.Service.Library.Server.ShowManagerRequest;

namespace Velnonor.Licensing.Server.Services;

internal class LicensingService : Service.Library.Server.LicensingAPI.LicensingAPIBase
{
    /// <summary>
    /// Holds one licensing client per requester: Initialize adds one through CreateNewClient, and
    /// ServiceHelper uses this manager both to look up and to remove the caller's client.
    /// </summary>
    private readonly ILicensingServerClientManager _licensingClientManager;
    private readonly ILicensingManagerUi _licensingManagerUi;
    /// <summary>
    /// Tracks callers under HeartBeatClientType: Initialize subscribes a caller, each HeartBeat
    /// call registers a beat, and Shutdown unsubscribes it.
    /// </summary>
    private readonly IHeartBeatManager _heartBeatManager;
    private readonly IAppManagerClientMonitor _appManagerClientMonitor;
    private readonly IMapper _mapper;

    public LicensingService(
        ILicensingServerClientManager licensingClientManager,
        ILicensingManagerUi licensingManagerUi,
        IHeartBeatManager heartBeatManager,
        IAppManagerClientMonitor appManagerClientMonitor,
        IMapper mapper)
    {
        _licensingClientManager = licensingClientManager;
        _licensingManagerUi = licensingManagerUi;
        _heartBeatManager = heartBeatManager;
        _appManagerClientMonitor = appManagerClientMonitor;
        _mapper = mapper;
    }

    public override Task<InitializeReply> Initialize(InitializeRequest request, ServerCallContext context)
    {
        InitializeStatus status;
        string message;

        // A repeated Initialize from a caller that already has a client returns
        // AlreadyInitialized, without creating a second client or subscribing to heartbeats again.
        var licensingClientExists = GetLicensingClient(context) is { };

        if (licensingClientExists)
        {
            return Task.FromResult(new InitializeReply
            {
                Status = InitializeStatus.InitializationAlreadyInitialized,
                Message = string.Empty
            });
        }

        try
        {
            var clientId = GetClientId(context);
            // A null client id short-circuits past CreateNewClient and reaches the Failed path
            // with an empty message. The mapping runs inside the try, so a mapping exception lands
            // in the catch and its text becomes the reply message.
            if (clientId != null && _licensingClientManager.CreateNewClient(
                    _mapper.Map<VendorCodeType>(request.ServerArguments.VendorCodeType),
                    _mapper.Map<FeatureOccupationStrategy>(request.LicenseOptions.FeatureOccupationStrategy),
                    clientId.Value))
            {
                // Subscribing only after CreateNewClient returns true means a failed creation
                // leaves nothing registered with the heartbeat manager.
                _heartBeatManager.SubscribeClient(clientId.Value, HeartBeatClientType);

                status = InitializeStatus.InitializationOk;
                message = string.Empty;

                return Task.FromResult(new InitializeReply
                {
                    Status = status,
                    Message = message
                });
            }

            // Reached when the client id is missing or CreateNewClient returned false; the empty
            // message distinguishes this case from the exception path, which carries e.Message.
            status = InitializeStatus.InitializationFailed;
            message = string.Empty;
        }
        catch (Exception e)
        {
            status = InitializeStatus.InitializationFailed;
            message = e.Message;

            Log.For(this).Here(e).Error(e, "Initialization failed");
        }

        return Task.FromResult(new InitializeReply
        {
            Status = status,
            Message = message
        });
    }

    public override Task<ShutdownReply> Shutdown(ShutdownRequest request, ServerCallContext context)
    {
        // Shutdown always replies with an empty ShutdownReply. The heartbeat unsubscribe happens
        // for any identified caller, even one that has no licensing client.
        var clientId = GetClientId(context);
        if (clientId != null)
        {
            _heartBeatManager.UnSubscribeClient(clientId.Value, HeartBeatClientType);

            var licensingClient = GetLicensingClient(context);
            if (licensingClient is { })
            {
                // The client is disposed, which first logs it out of everything, before it is
                // removed from the manager.
                DisposeLicensingClient(licensingClient);
                RemoveLicensingClient(context);
            }
        }

        return Task.FromResult(new ShutdownReply());
    }

    public override Task<HeartBeatReply> HeartBeat(HeartBeatRequest request, ServerCallContext context)
    {
        // Status becomes true whenever the context yields a client id; the call does not check
        // that Initialize ran for that caller.
        var result = false;
        var clientId = GetClientId(context);
        if (clientId != null)
        {
            _heartBeatManager.RegisterHeartBeat(clientId.Value, HeartBeatClientType);
            result = true;
        }

        return Task.FromResult(new HeartBeatReply { Status = result });
    }

    public override Task<LoginAllFeaturesReply> LoginAllFeatures(LoginAllFeaturesRequest request,
        ServerCallContext context)
    {
        // Without a licensing client the reply stays None with UiStatus RunningOrNotNeeded.
        var result = FeatureLoginResult.None;
        var uiStatus = UiStatusEnum.RunningOrNotNeeded;
        var licensingClient = GetLicensingClient(context);

        if (licensingClient is { })
        {
            // The private helper catches exceptions from the client and returns a result built
            // from the exception, so UiStatus and Result are read here in both cases.
            var response = LoginAllFeatures(
                licensingClient,
                _mapper.Map<IEnumerable<LicenseFeature>>(request.Features));
            uiStatus = response.UiStatus;
            result = response.Result;
        }

        return Task.FromResult(new LoginAllFeaturesReply
        {
            Result = _mapper.Map<FeatureLoginEnum>(result),
            UiStatus = uiStatus
        });
    }

    public override Task<LoginAnyProductReply> LoginAnyProduct(LoginAnyProductRequest request, ServerCallContext context)
    {
        LoginLicenseResult? result = null;
        var uiStatus = UiStatusEnum.RunningOrNotNeeded;

        var licensingClient = GetLicensingClient(context);

        if (licensingClient is { })
        {
            var response = LoginAnyProduct(licensingClient, _mapper.Map<IEnumerable<LicenseProduct>>(request.Products));
            uiStatus = response.UiStatus;
            result = response.Result;
        }

        // Success is true only when a result exists and reports Success; with no client, result
        // stays null, so Success is false and Product is mapped from null.
        return Task.FromResult(new LoginAnyProductReply
        {
            Success = result is {Success: true},
            Product = _mapper.Map<ProductLoginResult>(result),
            UiStatus = uiStatus
        });
    }

    public override Task<IsFeatureLoggedInReply> IsFeatureLoggedIn(IsFeatureLoggedInRequest request,
        ServerCallContext context)
    {
        var licensingClient = GetLicensingClient(context);
        if (licensingClient is null)
        {
            // With no client the reply keeps its default IsLoggedIn value of false.
            return Task.FromResult(new IsFeatureLoggedInReply());
        }

        // The single requested feature is checked by the helper as a one-element list through
        // AreAllFeaturesLoggedIn.
        var isLoggedIn = IsFeatureLoggedIn(licensingClient,
            _mapper.Map<LicenseFeature>(request.Feature));

        return Task.FromResult(new IsFeatureLoggedInReply {IsLoggedIn = isLoggedIn});
    }

    public override Task<IsProductLoggedInReply> IsProductLoggedIn(IsProductLoggedInRequest request,
        ServerCallContext context)
    {
        var licensingClient = GetLicensingClient(context);
        if (licensingClient is null)
        {
            return Task.FromResult(new IsProductLoggedInReply());
        }

        var loggedInResult = IsProductLoggedIn(licensingClient, _mapper.Map<LicenseProduct>(request.Product));

        return Task.FromResult(new IsProductLoggedInReply
        {
            LoggedInResult = _mapper.Map<LoggedInResultMsg>(loggedInResult)
        });
    }

    public override Task<LogoutAllFeaturesReply> LogoutAllFeatures(LogoutAllFeaturesRequest request,
        ServerCallContext context)
    {
        // The feature mapping runs inside the lambda, so LogoutProducts also catches mapping
        // failures. The reply is false when there is no client or when anything throws.
        var result = LogoutProducts(
            context,
            licensingClient =>
                licensingClient.LogoutAllFeatures(_mapper.Map<IEnumerable<LicenseFeature>>(request.Features)));

        var reply = new LogoutAllFeaturesReply { Success = result };

        return Task.FromResult(reply);
    }

    public override Task<LogoutAllProductsReply> LogoutAllProducts(LogoutAllProductsRequest request,
        ServerCallContext context)
    {
        // Same pattern as LogoutAllFeatures, with the products mapped inside the lambda so any
        // exception is caught by LogoutProducts.
        var result = LogoutProducts(
            context,
            licensingClient =>
                licensingClient.LogoutAllProducts(_mapper.Map<IEnumerable<LicenseProduct>>(request.Products)));

        var reply = new LogoutAllProductsReply { Success = result };

        return Task.FromResult(reply);
    }

    public override Task<ForgetLoginAllFeaturesPreferenceReply> ForgetLoginAllFeaturesPreference(
        ForgetLoginAllFeaturesPreferenceRequest request, ServerCallContext context)
    {
        // Unlike the logout calls, the mapping and the client call here sit outside any try block.
        // The reply stays Removed = false only when there is no client.
        var licensingClient = GetLicensingClient(context);
        bool result = false;
        if (licensingClient != null)
        {
            result = licensingClient.ForgetLoginAllFeaturesPreference(
                _mapper.Map<IEnumerable<LicenseFeature>>(request.Features));
        }

        return Task.FromResult(new ForgetLoginAllFeaturesPreferenceReply { Removed = result });
    }

    public override Task<ForgetLoginAnyProductPreferenceReply> ForgetLoginAnyProductPreference(
        ForgetLoginAnyProductPreferenceRequest request, ServerCallContext context)
    {
        var licensingClient = GetLicensingClient(context);
        bool result = false;
        if (licensingClient != null)
        {
            result = licensingClient.ForgetLoginAnyProductPreference(
                _mapper.Map<IEnumerable<LicenseProduct>>(request.Products));
        }

        return Task.FromResult(new ForgetLoginAnyProductPreferenceReply { Removed = result });
    }

    public override Task<LogoutAllReply> LogoutAll(LogoutAllRequest request, ServerCallContext context)
    {
        // A local function passed to LogoutProducts in the same way as the lambdas in the other
        // logout handlers.
        bool LogoutFunction(ILicensingServerClient licensingClient)
        {
            return licensingClient.LogoutAll();
        }

        var result = LogoutProducts(
            context,
            LogoutFunction);

        var reply = new LogoutAllReply { Success = result };

        return Task.FromResult(reply);
    }

    public override Task<ShowManagerReply> ShowManager(ShowManagerRequest request, ServerCallContext context)
    {
        // Both initial values are overwritten from the UI response. This call does not depend on
        // the caller having a licensing client.
        var reply = new ShowManagerReply {Success = false, UiStatus = UiStatusEnum.RunningOrNotNeeded};

        // The page is copied into the ServerToApp request type, which has the same name as the
        // incoming message but lives in another namespace.
        var showManagerRequest = new Service.Library.ServerToApp.ShowManagerRequest {Page = request.Page};
        var response = _licensingManagerUi.ShowManager(showManagerRequest);

        reply.Success = response.Result;
        reply.UiStatus = response.UiStatus;

        return Task.FromResult(reply);
    }

    /// <summary>
    /// Returns null when the requester identified by the context has no client in the manager;
    /// every per-caller handler branches on that null.
    /// </summary>
    private ILicensingServerClient? GetLicensingClient(ServerCallContext context)
    {
        return ServiceHelper.GetLicensingClientForRequester(_licensingClientManager, context);
    }

    /// <summary>
    /// LogoutAll runs before Dispose, so the client's logins are released while it is still usable.
    /// The LogoutAll result is not used.
    /// </summary>
    private static void DisposeLicensingClient(ILicensingServerClient licensingClient)
    {
        if (licensingClient != null)
        {
            licensingClient.LogoutAll();
        }

        licensingClient?.Dispose();
    }

    private void RemoveLicensingClient(ServerCallContext context)
    {
        ServiceHelper.RemoveLicensingClientForRequester(_licensingClientManager, context);
    }

    /// <summary>
    /// Returns null when the context does not identify the caller; Initialize, Shutdown and
    /// HeartBeat then leave the heartbeat manager untouched.
    /// </summary>
    private static Guid? GetClientId(ServerCallContext context)
    {
        return ServiceHelper.GetClientId(context);
    }

    /// <summary>
    /// Subscribe, register and unsubscribe all use this one value, so they refer to the same
    /// heartbeat entry for a client id.
    /// </summary>
    private static HeartBeat HeartBeatClientType => Managers.HeartBeat.HeartBeat.LicensingClient;

    private static LicensingManagerRequestResult<FeatureLoginResult> LoginAllFeatures(
        ILicensingServerClient licensingClient,
        IEnumerable<LicenseFeature> licenseFeatures)
    {
        try
        {
            return licensingClient.LoginAllFeatures(licenseFeatures);
        }
        catch (Exception e)
        {
            Log.For<LicensingService>().Here(e).Error(e, string.Empty);
            // The exception is wrapped into the result type instead of being rethrown, and the
            // gRPC handler copies UiStatus and Result from that object.
            return new LicensingManagerRequestResult<FeatureLoginResult>(e);
        }
    }

    private static LicensingManagerRequestResult<LoginLicenseResult> LoginAnyProduct(
        ILicensingServerClient licensingClient, IEnumerable<LicenseProduct> licenseProducts)
    {
        try
        {
            return licensingClient.LoginAnyProduct(licenseProducts);
        }
        catch (Exception e)
        {
            Log.For<LicensingService>().Here(e).Error(e, string.Empty);
            // Same wrapping as for feature login; the handler then maps the wrapped result into
            // the reply.
            return new LicensingManagerRequestResult<LoginLicenseResult>(e);
        }
    }

    private static bool IsFeatureLoggedIn(ILicensingServerClient licensingClient, LicenseFeature licenseFeature)
    {
        try
        {
            return licensingClient.AreAllFeaturesLoggedIn(new List<LicenseFeature> {licenseFeature});
        }
        catch (Exception e)
        {
            // After logging, control falls through to return false, so a failing check reads as
            // not logged in.
            Log.For<LicensingService>().Here(e).Error(e, string.Empty);
        }

        return false;
    }

    public static LoggedInResult IsProductLoggedIn(ILicensingServerClient licensingClient,
        LicenseProduct licenseProduct)
    {
        try
        {
            return licensingClient.IsProductLoggedIn(licenseProduct);
        }
        catch (Exception e)
        {
            Log.For<LicensingService>().Here(e).Error(e, string.Empty);
        }

        // On an exception the result is built from two nulls, and the handler maps that value into
        // LoggedInResultMsg.
        return new LoggedInResult(null, null);
    }

    /// <summary>
    /// Shared by the three logout handlers. Both the client lookup and the delegate run inside the
    /// try, so any exception yields false, as does a missing client.
    /// </summary>
    private bool LogoutProducts(ServerCallContext context, Func<ILicensingServerClient, bool> logoutFunction)
    {
        try
        {
            var licensingClient = GetLicensingClient(context);
            if (licensingClient != null)
            {
                return logoutFunction.Invoke(licensingClient);
            }
        }
        catch (Exception e)
        {
            Log.For(this).Here(e).Error(e, string.Empty);
        }

        return false;
    }

    public override Task<IsManagerRunningReply> IsManagerRunning(IsManagerRunningRequest request, ServerCallContext context)
    {
        // A 30-second span is passed to the monitor, and its boolean answer becomes
        // IsConnectedToService; no licensing client is needed for this call.
        return Task.FromResult(new IsManagerRunningReply
        {
            IsConnectedToService = _appManagerClientMonitor.CheckIfManagerIsRunning(TimeSpan.FromSeconds(30))
        });
    }
}
