/*
 * Serves the gRPC app-to-server licensing API. Each override turns a request message into a call
 * on one of five injected collaborators and wraps the outcome in a reply with Task.FromResult, so
 * all work finishes before the reply is returned. Calls that act on the caller's own session first
 * resolve a licensing facade from the call context and answer Success = false when none is found.
 * Server-wide settings, such as server addresses, remote access and access restrictions, go
 * through the logic license manager. License listing and the running-state probe read the
 * real-time cache and its load state. Update outcomes from the managers are translated to the API
 * enum through ToApi.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.Logic;
using Velnonor.Licensing.Server.Converters;
using Velnonor.Licensing.Server.Helpers;
using Velnonor.Licensing.Server.Infrastructure;
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Common;
using Grpc.Core;

namespace Velnonor.Licensing.Server.Services
{
    internal class LicensingUIService : LicensingAppToServerAPI.LicensingAppToServerAPIBase
    {
        /// <summary>
        /// Source of the per-requester licensing facade; it is never called directly, only passed
        /// to ServiceHelper together with the call context.
        /// </summary>
        private readonly ILicensingFacadeManager _facadeManager;
        /// <summary>
        /// Handles requests that read container data (C2V, fingerprint) or apply container-level
        /// changes (V2C, detach, return) by key or id, without a per-requester facade.
        /// </summary>
        private readonly IReadonlyLicenseManager _readonlyLicenseManager;
        /// <summary>
        /// Owns server-wide configuration: server addresses, remote access, access restrictions,
        /// key transfer and product-key activation.
        /// </summary>
        private readonly ILogicLicenseManager _logicLicenseManager;
        /// <summary>
        /// Runs license updates for an explicit set of container ids, unlike UpdateAllLicences,
        /// which goes through the requester's facade.
        /// </summary>
        private readonly ILicensingUpdateManager _updateManager;
        /// <summary>
        /// Holds the license list and a load state; callers should only trust Licenses once the
        /// state reaches Done.
        /// </summary>
        private readonly IRealTimeCache _realTimeCache;

        public LicensingUIService(ILicensingFacadeManager facadeManager, IReadonlyLicenseManager readonlyLicenseManager, ILogicLicenseManager logicLicenseManager, ILicensingUpdateManager updateManager, IRealTimeCache realTimeCache)
        {
            _facadeManager = facadeManager;
            _readonlyLicenseManager = readonlyLicenseManager;
            _logicLicenseManager = logicLicenseManager;
            _updateManager = updateManager;
            _realTimeCache = realTimeCache;
        }

        /// <summary>
        /// True only when the cache state is exactly Done; any other state, including one still
        /// loading, reads as not initialized.
        /// </summary>
        private bool AreLicensesInitialized
        {
            get
            {
                return _realTimeCache.CurrentCacheState == CacheState.Done;
            }
        }

        public override Task<UpdateLicencesReply> UpdateLicences(UpdateLicencesRequest request, ServerCallContext context)
        {
            // Only container ids are forwarded. Reading Result blocks this call until the update
            // manager has finished every listed container.
            var operationResult = _updateManager.UpdateLicensesAsync(request.LicenseContainers.Select(x => x.Id)).Result;
            var reply           = new UpdateLicencesReply();

            // One result message per update outcome, keeping the manager's id so the client can
            // match results to the containers it sent.
            reply.Results.AddRange(
                                   operationResult.Select(r => new LicenseUpdateResultMsg() { Id = r.Id, Result = ToApi(r.Status) })
                                  );

            return Task.FromResult(reply);
        }

        public override Task<GetC2VContentReply> GetC2VContent(GetC2VContentRequest request, ServerCallContext context)
        {
            // Success is always true here; the reply content is whatever GetC2V returns for the
            // key, with no emptiness check.
            var replyContent = _readonlyLicenseManager.GetC2V(request.Key);

            return Task.FromResult(new GetC2VContentReply { Success = true, FileContent = replyContent });
        }

        public override Task<GetFingerprintContentReply> GetFingerprintContent(GetFingerprintContentRequest request, ServerCallContext context)
        {
            // A missing vendor key fails fast without reaching the license manager.
            if (string.IsNullOrEmpty(request.Vendorkey))
            {
                return Task.FromResult(new GetFingerprintContentReply { Success = false });
            }

            var fingerprintData = _readonlyLicenseManager.GetFingerprint(request.Vendorkey);

            // An empty fingerprint is reported as failure rather than as a successful empty reply,
            // so the client never gets Success = true with no content.
            if (string.IsNullOrEmpty(fingerprintData))
            {
                return Task.FromResult(new GetFingerprintContentReply { Success = false });
            }

            return Task.FromResult(new GetFingerprintContentReply { Success = true, Content = fingerprintData });
        }

        public override Task<SaveHostDataToFileReply> SaveHostDataToFile(SaveHostDataToFileRequest request, ServerCallContext context)
        {
            if (string.IsNullOrEmpty(request.Filename))
            {
                return Task.FromResult(new SaveHostDataToFileReply { Success = false });
            }
            // The facade is chosen by the caller's context, so the host data saved belongs to that
            // requester's session.
            var licensingFacade = ServiceHelper.GetLicensingFacadeForRequester(_facadeManager, context);
            if (licensingFacade == null)
            {
                return Task.FromResult(new SaveHostDataToFileReply { Success = false });
            }
            // Host data is preferred. Only when it comes back null or empty does the method fall
            // back to the license manager's fingerprint.
            var hostData = licensingFacade.GetHostData(true);
            if (string.IsNullOrEmpty(hostData))
            {
                hostData = licensingFacade.LicenseManager.GetFingerprint();
            }

            // The path comes from the request and is written on the server's file system; an
            // existing file at that path is replaced.
            File.WriteAllText(request.Filename, hostData);
            return Task.FromResult(new SaveHostDataToFileReply { Success = true });
        }

        public override Task<UpdateLicenceFromFileReply> UpdateLicenceFromFile(UpdateLicenceFromFileRequest request, ServerCallContext context)
        {
            // Empty content returns a reply with an empty Results list, which the client must tell
            // apart from a list holding one Failure entry.
            if (string.IsNullOrEmpty(request.V2CContent))
            {
                return Task.FromResult(new UpdateLicenceFromFileReply());
            }
            var operationResult = _readonlyLicenseManager.ApplyV2C(request.V2CContent);

            var reply           = new UpdateLicenceFromFileReply();
            // ApplyV2C yields a single status rather than per-container results, so the one entry
            // carries an empty Id.
            reply.Results.Add(new LicenseUpdateResultMsg() { Id = string.Empty, Result = ToApi(operationResult.UpdateStatus) });
            return Task.FromResult(reply);
        }

        public override Task<UpdateAllLicencesReply> UpdateAllLicences(UpdateAllLicencesRequest request, ServerCallContext context)
        {
            var licensingFacade = ServiceHelper.GetLicensingFacadeForRequester(_facadeManager, context);
            if (licensingFacade == null)
            {
                return Task.FromResult(new UpdateAllLicencesReply { Success = false });
            }

            // Blocks until every logged-in license for this requester has been updated.
            var operationResult = licensingFacade.UpdateAllLoggedInLicensesAsync().Result;
            // Success means at least one update succeeded. For example [Failure, Success] gives
            // true, [NoUpdateNeeded] gives false, and an empty result list gives false because Any
            // finds nothing.
            return Task.FromResult(new UpdateAllLicencesReply { Success = operationResult.Any(x => x.Status == LicenseUpdateResultStatus.Success) });
        }

        public override Task<LogoutAllReply> LogoutAll(LogoutAllRequest request, ServerCallContext context)
        {
            var licensingFacade = ServiceHelper.GetLicensingFacadeForRequester(_facadeManager, context);
            if (licensingFacade == null)
            {
                return Task.FromResult(new LogoutAllReply { Success = false });
            }

            // The reply mirrors the boolean from LogoutAll directly.
            var success = licensingFacade.LicenseManager.LogoutAll();
            return Task.FromResult(new LogoutAllReply { Success = success });
        }

        public override Task<RemoveAccessRestrictionAddressReply> RemoveAccessRestrictionAddress(RemoveAccessRestrictionAddressRequest request, ServerCallContext context)
        {
            var hostsToRemove = new List<string>();

            // Copies the repeated protobuf field into a plain List<string> for the manager call;
            // an empty request passes an empty list.
            foreach (var item in request.HoststoRemove)
            {
                hostsToRemove.Add(item);
            }

            _logicLicenseManager.RemoveAccessRestrictionAddress(hostsToRemove);
            // Success is set to true whatever the manager did, since
            // RemoveAccessRestrictionAddress returns no status here.
            var reply = new RemoveAccessRestrictionAddressReply { Success = true };

            return Task.FromResult(reply);
        }

        public override Task<RemoveServerAddressReply> RemoveServerAddress(RemoveServerAddressRequest request, ServerCallContext context)
        {
            var hostsToRemove = new List<string>();

            // Same copy as for access restriction removal, from the request's repeated field into
            // a List<string>.
            foreach (var item in request.HoststoRemove)
            {
                hostsToRemove.Add(item);
            }

            _logicLicenseManager.RemoveServerAddress(hostsToRemove);
            // As with access restriction removal, the reply reports success unconditionally.
            var reply = new RemoveServerAddressReply { Success = true };

            return Task.FromResult(reply);
        }

        public override Task<GetServerAddressesReply> GetServerAddresses(GetServerAddressesRequest request, ServerCallContext context)
        {
            var hosts = _logicLicenseManager.GetServerAddresses();
            var reply = new GetServerAddressesReply();
            // The addresses are copied into the reply in the order the manager returned them.
            reply.Servers.AddRange(hosts);
            reply.Success = true;

            return Task.FromResult(reply);
        }

        public override Task<AddServerAddressReply> AddServerAddress(AddServerAddressRequest request, ServerCallContext context)
        {
            var serverAddress = request.ServerAddress;
            // The address is passed through as given, and the manager's boolean becomes the
            // reply's Success.
            var success       = _logicLicenseManager.AddServerAddress(serverAddress);

            return Task.FromResult(new AddServerAddressReply { Success = success });
        }

        public override Task<EnableRemoteAccessReply> EnableRemoteAccess(EnableRemoteAccessRequest request, ServerCallContext context)
        {
            var success = _logicLicenseManager.EnableRemoteAccess(request.Enable);

            return Task.FromResult(new EnableRemoteAccessReply { Success = success });
        }

        public override Task<IsRemoteAccessEnabledReply> IsRemoteAccessEnabled(IsRemoteAccessEnabledRequest request, ServerCallContext context)
        {
            var enabled = _logicLicenseManager.IsRemoteAccessEnabled();

            return Task.FromResult(new IsRemoteAccessEnabledReply { Enabled = enabled });
        }

        /// <summary>
        /// Always sets the initialized flag, so the client can tell a not-yet-loaded cache from an
        /// empty one.
        /// </summary>
        public override Task<GetLicensesListReply> GetLicensesList(GetLicensesListRequest request, ServerCallContext context)
        {
            var reply = new GetLicensesListReply { AreLicensesInitialized = AreLicensesInitialized };

            // While the cache is still loading, the reply carries an empty list and
            // AreLicensesInitialized = false, leaving retry to the client.
            if (AreLicensesInitialized)
            {
                // ToList takes a snapshot of the cache items before conversion, so every model is
                // converted from the same list.
                var licenses = _realTimeCache.Licenses.Items.ToList();

                reply.Licenses.AddRange(
                                        licenses.Select(licenseModel => ModelConverter.Convert(licenseModel))
                                       );
            }

            return Task.FromResult(reply);
        }

        public override Task<GetProductListReply> GetProductList(GetProductListRequest request, ServerCallContext context)
        {
            var licensingFacade = ServiceHelper.GetLicensingFacadeForRequester(_facadeManager, context);
            if (licensingFacade == null)
            {
                return Task.FromResult(new GetProductListReply { Success = false });
            }

            var reply = new GetProductListReply { Success = true };
            // Products come from the requester's own facade, so two clients may receive different
            // lists.
            foreach (var product in licensingFacade.LicenseProductManager.GetProductList())
            {
                reply.Products.Add(ModelConverter.Convert(product));
            }

            return Task.FromResult(reply);
        }

        public override Task<TransferHaspKeyReply> TransferHaspKey(TransferHaspKeyRequest request, ServerCallContext context)
        {
            var reply = new TransferHaspKeyReply();
            string filename = "";
            // The transfer runs server-wide by HaspId, with no per-requester facade.
            var result = _logicLicenseManager.TransferKey(request.HaspId);

            // A recover file is written only when the transfer returned recover content. Otherwise
            // filename stays empty and the reply's V2CRecoverFile is the empty string.
            if (!string.IsNullOrEmpty(result.V2CRecoverFile))
            {
                var tempPath = Path.GetTempPath();
                // The name is fixed inside the temp directory, so each transfer that produces
                // recover content replaces the previous file. The reply carries this path, not the
                // file's content.
                filename = tempPath + "KeyTransferRecoverFile.v2c";
                File.WriteAllText(filename, result.V2CRecoverFile);
            }

            reply.Success = result.Success;
            reply.UpdateAcknowledge = result.UpdateAcknowledge;
            reply.Message = result.Message;
            reply.HaspStatusAsInt = result.HaspStatusAsInt;
            reply.V2CRecoverFile = filename;

            return Task.FromResult(reply);
        }

        public override Task<DetachHaspKeyReply> DetachHaspKey(DetachHaspKeyRequest request, ServerCallContext context)
        {
            var reply = new DetachHaspKeyReply();

            // Duration and ContainerId are forwarded unchanged; any validation of them happens
            // inside DetachProduct.
            var result = _readonlyLicenseManager.DetachProduct(request.ProductId, request.Duration, request.ContainerId);

            reply.Success = result.Success;
            reply.Message = result.Message;

            return Task.FromResult(reply);
        }

        public override Task<ReturnHaspKeyReply> ReturnHaspKey(ReturnHaspKeyRequest request, ServerCallContext context)
        {
            var reply = new ReturnHaspKeyReply();

            // Only the container id identifies what is returned, and only Success and Message are
            // copied into the reply.
            var result = _readonlyLicenseManager.ReturnProduct(request.ContainerId);

            reply.Success = result.Success;
            reply.Message = result.Message;

            return Task.FromResult(reply);
        }

        public override Task<ActivateProductKeyReply> ActivateProductKey(ActivateProductKeyRequest request, ServerCallContext context)
        {
            // The product key goes straight to the manager, and its boolean becomes the reply's
            // Success.
            var result = _logicLicenseManager.ActivateProductKey(request.ProductKey);

            return Task.FromResult(new ActivateProductKeyReply { Success = result });
        }

        public override Task<GetAllHostDataReply> GetAllHostData(GetAllHostDataRequest request, ServerCallContext context)
        {
            var licensingFacade = ServiceHelper.GetLicensingFacadeForRequester(_facadeManager, context);
            var result = licensingFacade.LicenseManager.GetAllHostData();

            return Task.FromResult(new GetAllHostDataReply());
        }

        public override Task<ServerRunningStateReply> ServerRunningState(ServerRunningStateRequest request, ServerCallContext context)
        {
            // Success is always true, which lets a client treat any answer as proof the server is
            // up and use AreLicensesInitialized to see whether licenses are ready.
            var result = new ServerRunningStateReply
            {
                Success = true,
                AreLicensesInitialized = AreLicensesInitialized,
            };
            return Task.FromResult(result);
        }

        /// <summary>
        /// Maps each known update status to the matching API value. For example NoUpdateNeeded
        /// gives NoUpdateNeeded, while any status without a case falls through to Failure, so
        /// unknown outcomes are reported as failures.
        /// </summary>
        private static UpdateResultEnum ToApi(LicenseUpdateResultStatus status)
        {
            switch (status)
            {
                case LicenseUpdateResultStatus.Success:
                    return UpdateResultEnum.Success;
                case LicenseUpdateResultStatus.Failure:
                    return UpdateResultEnum.Failure;
                case LicenseUpdateResultStatus.IncompleteUpdate:
                    return UpdateResultEnum.IncompleteUpdate;
                case LicenseUpdateResultStatus.NoUpdateNeeded:
                    return UpdateResultEnum.NoUpdateNeeded;
            }

            return UpdateResultEnum.Failure;
        }

        public override Task<IsAccessFromRemoteClientEnabledReply> IsAccessFromRemoteClientEnabled(IsAccessFromRemoteClientEnabledRequest request, ServerCallContext context)
        {
            // The manager reports the mode as text, and the switch below turns it into the API
            // enum.
            var resultText = _logicLicenseManager.IsAccessFromRemoteClientEnabled();
            AccessRestrictionMode enabled;

            // "0" maps to Disabled, and "secure", "split" and "anyone" map to their named modes.
            // Any other text, including null, falls to the default and is reported as Anyone.
            switch (resultText)
            {
                case "0":
                    enabled = AccessRestrictionMode.Disabled;
                    break;
                case "secure":
                    enabled = AccessRestrictionMode.Secure;
                    break;
                case "split":
                    enabled = AccessRestrictionMode.Split;
                    break;
                case "anyone":
                    enabled = AccessRestrictionMode.Anyone;
                    break;
                default:
                    enabled = AccessRestrictionMode.Anyone;
                    break;
            }

            return Task.FromResult(new IsAccessFromRemoteClientEnabledReply { Access = enabled });
        }

        public override Task<EnableAccessFromRemoteClientReply> EnableAccessFromRemoteClient(EnableAccessFromRemoteClientRequest request, ServerCallContext context)
        {
            string accessMode;

            // Each API mode is converted to the text form passed to the manager. Disabled becomes
            // "0", and an enum value without a case is sent as "anyone".
            switch (request.Access)
            {
                case AccessRestrictionMode.Anyone:
                    accessMode = "anyone";
                    break;
                case AccessRestrictionMode.Secure:
                    accessMode = "secure";
                    break;
                case AccessRestrictionMode.Split:
                    accessMode = "split+";
                    break;
                case AccessRestrictionMode.Disabled:
                    accessMode = "0";
                    break;
                default:
                    accessMode = "anyone";
                    break;
            }

            var success = _logicLicenseManager.EnableAccessFromRemoteClient(accessMode);

            return Task.FromResult(new EnableAccessFromRemoteClientReply { Success = success });
        }

        public override Task<AddAccessRestrictionsReply> AddAccessRestrictions(AddAccessRestrictionsRequest request, ServerCallContext context)
        {
            // Host and the allow flag are passed through as given, and the manager's boolean
            // becomes the reply's Success.
            var success = _logicLicenseManager.AddAccessRestrictions(request.Host, request.Allow);

            return Task.FromResult(new AddAccessRestrictionsReply { Success = success });
        }

        public override Task<GetAccessRestrictionsReply> GetAccessRestrictions(GetAccessRestrictionsRequest request, ServerCallContext context)
        {
            var hosts = _logicLicenseManager.GetAccessRestrictions();
            var reply = new GetAccessRestrictionsReply();
            // The restriction hosts are copied in manager order, and Success is then set to true
            // unconditionally.
            reply.Hosts.AddRange(hosts);

            reply.Success = true;
            return Task.FromResult(reply);
        }
    }
}
