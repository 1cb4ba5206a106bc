/*
 * Serves the gRPC app-to-server API for a UI client. Each call is turned into work on the license,
 * update, cache, heartbeat and configuration managers, and the result is mapped back into a
 * protobuf reply. Every handler except Initialize, Shutdown and HeartBeat runs its body through
 * ExecuteOperation, so an exception is logged and becomes an all-default reply instead of a gRPC
 * error. Work runs synchronously on the calling thread and is wrapped with Task.FromResult, so no
 * handler awaits. Initialize, HeartBeat and Shutdown share one fixed client id and client type
 * with the heartbeat manager, and Initialize and Shutdown also toggle the running flag on the app
 * manager publisher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.Server.Helpers;
using Velnonor.Licensing.Server.Logic;
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Server.Managers.HeartBeat;
using Velnonor.Licensing.Server.Monitors;
using Velnonor.Licensing.Service.Library.AppToServer;
using Grpc.Core;

using LicenseUpdateResultMsg = Velnonor.Licensing.Service.Library.Common.LicenseUpdateResultMsg;
using Velnonor.Licensing.Core.ApiModels;

namespace Velnonor.Licensing.Server.Services
{
    /// <summary>
    /// Overrides the generated gRPC base class. Any RPC not overridden here falls back to the base
    /// implementation, which in Grpc.Core answers with an Unimplemented status.
    /// </summary>
    internal class LicensingUiService : LicensingAppToServerAPI.LicensingAppToServerAPIBase
    {
        private readonly ILicensingServerClientManager _licensingClientManager;
        private readonly IReadonlyLicenseManager _readonlyLicenseManager;
        private readonly ILogicLicenseManager _logicLicenseManager;
        private readonly ILicensingUpdateManager _updateManager;
        private readonly IRealTimeCache _realTimeCache;
        private readonly IHeartBeatManager _heartBeatManager;
        private readonly IAppManagerClientPublisher _appManagerClientPublisher;
        private readonly IMapper _mapper;
        /// <summary>
        /// Expression-bodied, so every read returns UiClient. Subscribe, register and unsubscribe
        /// all pass this same value, so the heartbeat manager treats the three calls as coming from
        /// one client type.
        /// </summary>
        private static HeartBeat HeartBeatClientType => Velnonor.Licensing.Server.Managers.HeartBeat.HeartBeat.UiClient;

        /// <summary>
        /// Evaluated from the cache's current state on every read rather than stored. Only the
        /// Initialized state reads as true; every other state reads as false.
        /// </summary>
        private bool AreLicensesInitialized => _realTimeCache.CurrentCacheState == CacheState.Initialized;
        /// <summary>
        /// Never reassigned, so heartbeat calls from any UI connection use the same id, and the
        /// heartbeat manager cannot tell separate UI callers apart.
        /// </summary>
        private readonly Guid _appManagerClientId = Guid.Empty;


        /// <summary>
        /// Stores the injected collaborators as they are; none of them is checked for null here.
        /// </summary>
        public LicensingUiService(ILicensingServerClientManager licensingClientManager, IReadonlyLicenseManager readonlyLicenseManager, ILogicLicenseManager logicLicenseManager, ILicensingUpdateManager updateManager, IRealTimeCache realTimeCache, IHeartBeatManager heartBeatManager, IAppManagerClientPublisher appManagerClientPublisher, IMapper mapper)
        {
            _licensingClientManager = licensingClientManager;
            _readonlyLicenseManager = readonlyLicenseManager;
            _logicLicenseManager = logicLicenseManager;
            _updateManager = updateManager;
            _realTimeCache = realTimeCache;
            _heartBeatManager = heartBeatManager;
            _appManagerClientPublisher = appManagerClientPublisher;
            _mapper = mapper;
        }

        /// <summary>
        /// Not wrapped in ExecuteOperation, so a throw from the heartbeat manager or the publisher
        /// reaches gRPC as an error status instead of an empty reply. Status is true whenever both
        /// calls return.
        /// </summary>
        public override Task<InitializeReply> Initialize(InitializeRequest request, ServerCallContext context)
        {
            _heartBeatManager.SubscribeClient(_appManagerClientId, HeartBeatClientType);
            _appManagerClientPublisher.SetAppClientIsRunningState(true);
            return Task.FromResult(new InitializeReply { Status = true });
        }

        /// <summary>
        /// Mirrors Initialize: it unsubscribes the same id and type and clears the running flag.
        /// The reply has no fields.
        /// </summary>
        public override Task<ShutdownReply> Shutdown(ShutdownRequest request, ServerCallContext context)
        {
            _heartBeatManager.UnSubscribeClient(_appManagerClientId, HeartBeatClientType);
            _appManagerClientPublisher.SetAppClientIsRunningState(false);
            return Task.FromResult(new ShutdownReply());
        }

        /// <summary>
        /// Registers one beat for the shared UI id and type. Like Initialize, it runs outside
        /// ExecuteOperation.
        /// </summary>
        public override Task<HeartBeatReply> HeartBeat(HeartBeatRequest request, ServerCallContext context)
        {
            _heartBeatManager.RegisterHeartBeat(_appManagerClientId, HeartBeatClientType);
            return Task.FromResult(new HeartBeatReply {Status = true});
        }

        public override Task<UpdateLicencesReply> UpdateLicences(UpdateLicencesRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // Only the container ids are sent to the update manager. Blocking on Result means
                // a failure inside the async update arrives wrapped in an AggregateException,
                // which ExecuteOperation logs like any other exception.
                var updateResult = _updateManager.UpdateLicensesAsync(request.LicenseContainers.Select(x => x.Id)).Result;
                // Produces one result message per update result, with each status translated to
                // the wire enum by AutoMapper. An empty update result gives an empty Results list.
                return new UpdateLicencesReply
                {
                    Results = { updateResult.Select(r => new LicenseUpdateResultMsg { Id = r.Id, Result = _mapper.Map<Service.Library.Common.UpdateResultEnum>(r.Status) }) }
                };
            });

            return Task.FromResult(reply);
        }

        public override Task<GetC2VContentReply> GetC2VContent(GetC2VContentRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // Success is always true when GetC2V returns. Any failure shows up only as an
                // exception, which gives an empty reply.
                var c2v = _readonlyLicenseManager.GetC2V(request.Key);
                return new GetC2VContentReply
                {
                    Success = true,
                    FileContent = c2v
                };
            });

            return Task.FromResult(reply);
        }

        public override Task<GetFingerprintContentReply> GetFingerprintContent(GetFingerprintContentRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // A missing vendor key is rejected before the license manager is called. The reply
                // then matches the one a thrown exception would give: Success false and no
                // content.
                if (string.IsNullOrEmpty(request.Vendorkey))
                {
                    return new GetFingerprintContentReply { Success = false };
                }

                var content = _readonlyLicenseManager.GetFingerprint(request.Vendorkey);

                // Null and empty content both count as failure, so Success true always comes with
                // non-empty content.
                if (string.IsNullOrEmpty(content))
                {
                    return new GetFingerprintContentReply { Success = false };
                }

                return new GetFingerprintContentReply
                {
                    Success = true,
                    Content = content
                };
            });

            return Task.FromResult(reply);
        }

        public override Task<UpdateLicenceFromFileReply> UpdateLicenceFromFile(UpdateLicenceFromFileRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // Empty or missing V2C content returns a reply with no results and never reaches
                // the license manager. The caller sees an empty Results list rather than a failure
                // code.
                if (string.IsNullOrEmpty(request.V2CContent))
                {
                    return new UpdateLicenceFromFileReply();
                }

                // Of the apply result, only UpdateStatus is used below.
                var result = _readonlyLicenseManager.ApplyV2C(request.V2CContent);
                var r = new UpdateLicenceFromFileReply();
                // Exactly one result is added. Its Id is empty because this path receives file
                // content rather than container ids, so only the mapped status carries the
                // outcome.
                r.Results.Add(new LicenseUpdateResultMsg
                {
                    Id = string.Empty,
                    Result = _mapper.Map<Service.Library.Common.UpdateResultEnum>(result.UpdateStatus)
                });
                return r;
            });
            
            return Task.FromResult(reply);
        }

        public override Task<GetLicensesListReply> GetLicensesList(GetLicensesListRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // The flag is set whether or not licenses are loaded, so a caller can tell an
                // uninitialized cache from an empty license list.
                var reply = new GetLicensesListReply { AreLicensesInitialized = AreLicensesInitialized };

                if (AreLicensesInitialized)
                {
                    // ToList copies the current cache items into a new list before mapping, so the
                    // mapper enumerates that list rather than the cache collection.
                    var licenseList = _realTimeCache.Licenses.Items.ToList();
                    reply.Licenses.AddRange(_mapper.Map<IEnumerable<Service.Library.Common.LicenseMsg>>(licenseList));
                    // Logged only when a list is actually sent.
                    Log.For(this).Information($"Sending licenses list to Manager");
                }

                return reply;
            });

            return Task.FromResult(reply);
        }

        public override Task<TransferHaspKeyReply> TransferHaspKey(TransferHaspKeyRequest request, ServerCallContext context)
        {
            var response = ExecuteOperation(() =>
            {
                var result = new TransferHaspKeyReply();
                // Stays empty unless the transfer returns recovery content, so an empty
                // V2CRecoverFile in the reply means no file was written.
                string recoverFilePath = "";

                // TransferKey runs before anything is written, so a throw here leaves no file and
                // yields an empty reply.
                var transferResult = _logicLicenseManager.TransferKey(request.HaspId);

                if (!string.IsNullOrEmpty(transferResult.V2CRecoverFile))
                {
                    // GetTempPath ends with a directory separator, so plain concatenation gives a
                    // valid file path. Because the file name is fixed, each transfer that returns
                    // recovery content overwrites the file written by the previous one.
                    var path = Path.GetTempPath();
                    recoverFilePath = path + "KeyTransferRecoverFile.v2c";
                    File.WriteAllText(recoverFilePath, transferResult.V2CRecoverFile);
                }
                
                result.Success = transferResult.Success;
                result.UpdateAcknowledge = transferResult.UpdateAcknowledge;
                result.Message = transferResult.Message;
                result.HaspStatusAsInt = transferResult.HaspStatusAsInt;
                // The reply carries the path of the written file, not the recovery content itself.
                result.V2CRecoverFile = recoverFilePath;
                return result;
            });
            return Task.FromResult(response);
        }

        public override Task<DetachHaspKeyReply> DetachHaspKey(DetachHaspKeyRequest request, ServerCallContext context)
        {
            var response = ExecuteOperation(() =>
            {
                var result = new DetachHaspKeyReply();

                // Product id, duration and container id are passed through unchanged, and only
                // Success and Message are copied back to the caller.
                var detachResult = _readonlyLicenseManager.DetachProduct(request.ProductId, request.Duration, request.ContainerId);
                result.Success = detachResult.Success;
                result.Message = detachResult.Message;
                return result;
            });

            return Task.FromResult(response);
        }

        public override Task<ReturnHaspKeyReply> ReturnHaspKey(ReturnHaspKeyRequest request, ServerCallContext context)
        {
            var response = ExecuteOperation(() =>
            {
                var result = new ReturnHaspKeyReply();

                // Only Success and Message from the return result reach the caller.
                var returnResult = _readonlyLicenseManager.ReturnProduct(request.ContainerId);
                result.Success = returnResult.Success;
                result.Message = returnResult.Message;
                return result;
            });

            return Task.FromResult(response);
        }

        public override Task<ActivateProductKeyReply> ActivateProductKey(ActivateProductKeyRequest request, ServerCallContext context)
        {
            var response = ExecuteOperation(() =>
            {
                // The returned bool drives both the log level and Success. A thrown exception also
                // gives Success false, but without either of these log lines.
                var isActivated = _logicLicenseManager.ActivateProductKey(request.ProductKey);

                if (isActivated)
                {
                    Log.For(this).Information("ProductKey [{key}] was activated with success", request.ProductKey);
                }
                else
                {
                    Log.For(this).Warning("ProductKey [{key}] was not activated successfully", request.ProductKey);
                }

                return new ActivateProductKeyReply
                {
                    Success = isActivated,
                };
            });

            return Task.FromResult(response);
        }

        public override Task<ServerRunningStateReply> ServerRunningState(ServerRunningStateRequest request,
            ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // Success true here only confirms that the server answered. License readiness is
                // reported separately in AreLicensesInitialized.
                return new ServerRunningStateReply {Success = true, AreLicensesInitialized = AreLicensesInitialized};
            });

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Runs one handler body and turns any thrown exception into a logged error plus an
        /// empty reply (every field at its default, so Success is false) rather than a gRPC error
        /// status. The RpcException branch is listed before the general one so that it is matched
        /// first; both branches log the same way.
        /// </summary>
        private T ExecuteOperation<T>(Func<T> operation) where T : new()
        {
            try
            {
                return operation.Invoke();
            }
            catch (RpcException rpcException)
            {
                Log.For(this).Here(rpcException).Error(rpcException, string.Empty);
            }
            catch (Exception exception)
            {
                Log.For(this).Here(exception).Error(exception, string.Empty);
            }
            // Reached only after one of the catches ran; a normal run returns from inside the try.
            return new T();
        }

        public override Task<AddServerAddressReply> AddServerAddress(AddServerAddressRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                string address = request.ServerAddress;

                // Data and Status are reported separately: Success carries Data, and Result
                // carries the status mapped through AdminApiHelper.ToResultCode.
                AdminApiResponse<bool> result = _logicLicenseManager.AddServerAddress(address);
                
                return new AddServerAddressReply
                {
                    Success = result.Data
                    ,Result = AdminApiHelper.ToResultCode(result.Status)
                };
            });

            return Task.FromResult(reply);
        }

        public override Task<SetServerAddressesReply> SetServerAddresses(SetServerAddressesRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // This reply carries only the mapped status; the response's Data is not returned.
                AdminApiResponse<bool> result = _logicLicenseManager.SetServerAddresses(request.Addresses);

                return new SetServerAddressesReply
                {
                    Result = AdminApiHelper.ToResultCode(result.Status)
                };
            });

            return Task.FromResult(reply);
        }
        
        public override Task<EnableRemoteAccessReply> EnableRemoteAccess(EnableRemoteAccessRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                AdminApiResponse<bool> result = _logicLicenseManager.EnableAccessToRemoteHost(request.Enable);

                return new EnableRemoteAccessReply
                {
                    Success = result.Data,
                    Result = AdminApiHelper.ToResultCode(result.Status)
                };
            });

            return Task.FromResult(reply);
        }

        public override Task<EnableAccessFromRemoteClientReply> EnableAccessFromRemoteClient(EnableAccessFromRemoteClientRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // The wire enum is cast numerically to RemoteAccess, so values pass by their
                // underlying integer with no name matching or range check here.
                AdminApiResponse<bool> result = _logicLicenseManager.EnableAccessFromRemoteClient((RemoteAccess)request.Access);

                return new EnableAccessFromRemoteClientReply
                {
                    Success = result.Data,
                    Result = AdminApiHelper.ToResultCode(result.Status)
                };
            });

            return Task.FromResult(reply);
        }

        public override Task<AddAccessRestrictionsReply> AddAccessRestrictions(AddAccessRestrictionsRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                AdminApiResponse<bool> result = _logicLicenseManager.AddAccessRestriction(request.Host, request.Allow);

                return new AddAccessRestrictionsReply
                {
                    Success = result.Data,
                    Result = AdminApiHelper.ToResultCode(result.Status)
                };
            });

            return Task.FromResult(reply);
        }

        public override Task<SetAccessRestrictionsReply> SetAccessRestrictions(SetAccessRestrictionsRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // Passes the request's restriction list as a whole and returns only the mapped
                // status.
                AdminApiResponse<bool> result = _logicLicenseManager.SetAccessRestrictionAddresses(request.AccessRestrictions);

                return new SetAccessRestrictionsReply
                {
                    Result = AdminApiHelper.ToResultCode(result.Status)
                };
            });

            return Task.FromResult(reply);
        }

        public override Task<GetConfigurationReply> GetConfiguration(GetConfigurationRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                AdminApiResponse<XmlAdminConfig> result = _logicLicenseManager.GetConfiguration();

                var reply = new GetConfigurationReply
                {
                    Result = AdminApiHelper.ToResultCode(result.Status)
                };

                // With null Data, the reply still carries the mapped status, but every
                // configuration field stays at its default and every list stays empty.
                if (result.Data != null)
                {
                    reply.Name = result.Data.Name;
                    reply.AccessToRemoteServers = result.Data.AccessToRemote;
                    reply.BroadcastSearch = result.Data.BroadcastSearch;
                    // Numeric cast back to the wire enum, the reverse of the cast in
                    // EnableAccessFromRemoteClient.
                    reply.AccessFromRemoteClients = (AccessRestrictionMode)result.Data.AccessFromRemote;
                    reply.EmsUrls.AddRange(result.Data.EmsUrls);
                    reply.AccessRestrictions.AddRange(result.Data.AccessRestrictions);
                    reply.ServerAddresses.AddRange(result.Data.ServerAddresses);
                }

                return reply;
            });

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Reads only the server addresses out of the full configuration that GetConfiguration also
        /// uses. The status code is not returned, and Success is fixed at true unless a throw
        /// replaces the reply.
        /// </summary>
        [Obsolete]
        public override Task<GetServerAddressesReply> GetServerAddresses(GetServerAddressesRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                AdminApiResponse<XmlAdminConfig> result = _logicLicenseManager.GetConfiguration();

                var reply = new GetServerAddressesReply
                {
                    Success = true
                };
                // Unlike GetConfiguration, this dereferences Data without a null check. A null
                // Data throws here and the caller gets an empty reply.
                reply.Servers.AddRange(result.Data.ServerAddresses);
                return reply;
            });

            return Task.FromResult(reply);
        }

        [Obsolete]
        public override Task<RemoveServerAddressReply> RemoveServerAddress(RemoveServerAddressRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // Copies the repeated request field into a List<string> before passing it to
                // SetServerAddresses. Success reflects only the response Data, and no status code
                // is returned.
                List<string> servers = new List<string>();

                foreach (var host in request.HoststoRemove)
                {
                    servers.Add(host);
                }

                AdminApiResponse<bool> result = _logicLicenseManager.SetServerAddresses(servers);

                return new RemoveServerAddressReply
                {
                    Success = result.Data
                };
            });

            return Task.FromResult(reply);
        }

        [Obsolete]
        public override Task<IsRemoteAccessEnabledReply> IsRemoteAccessEnabled(IsRemoteAccessEnabledRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // Reads a single field of the full configuration and drops the status. A null Data
                // throws, so the reply falls back to Enabled false.
                AdminApiResponse<XmlAdminConfig> result = _logicLicenseManager.GetConfiguration();
                
                return new IsRemoteAccessEnabledReply
                {
                    Enabled = result.Data.AccessToRemote
                };
            });

            return Task.FromResult(reply);
        }

        [Obsolete]
        public override Task<IsAccessFromRemoteClientEnabledReply> IsAccessFromRemoteClientEnabled(IsAccessFromRemoteClientEnabledRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                AdminApiResponse<XmlAdminConfig> result = _logicLicenseManager.GetConfiguration();

                // Same numeric enum cast as in GetConfiguration, applied to just this one field.
                return new IsAccessFromRemoteClientEnabledReply
                {
                    Access = (AccessRestrictionMode)result.Data.AccessFromRemote
                };
            });

            return Task.FromResult(reply);
        }

        [Obsolete]
        public override Task<GetAccessRestrictionsReply> GetAccessRestrictions(GetAccessRestrictionsRequest request, ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                AdminApiResponse<XmlAdminConfig> result = _logicLicenseManager.GetConfiguration();

                var reply = new GetAccessRestrictionsReply
                {
                    Success = true
                };

                // Data is dereferenced without a null check. Success is set to true before this
                // line runs, but a throw here sends the empty reply instead.
                reply.Hosts.AddRange(result.Data.AccessRestrictions);

                return reply;
            });


            return Task.FromResult(reply);
        }

        [Obsolete]
        public override Task<RemoveAccessRestrictionAddressReply> RemoveAccessRestrictionAddress(RemoveAccessRestrictionAddressRequest request,
            ServerCallContext context)
        {
            var reply = ExecuteOperation(() =>
            {
                // Same copy-then-set pattern as RemoveServerAddress, but aimed at the access
                // restriction list through SetAccessRestrictionAddresses.
                List<string> restrictions = new List<string>();

                foreach (var host in request.HoststoRemove)
                {
                    restrictions.Add(host);
                }

                AdminApiResponse<bool> result = _logicLicenseManager.SetAccessRestrictionAddresses(restrictions);

                return new RemoveAccessRestrictionAddressReply
                {
                    Success = result.Data
                };
            });

            return Task.FromResult(reply);
        }
    }
}
