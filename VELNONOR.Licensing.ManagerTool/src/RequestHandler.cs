/*
 * Routes JSON-RPC calls by name, through reflection, to the public methods of RequestHandler. Each
 * method gets the request's params object and returns either a result or a JsonRPCError. The
 * handlers check their input and then forward it to one Tool instance that all calls share. Events
 * raised by that Tool, and by any products it logs in, become JSON-RPC notifications that go to
 * the client through the RPCServer given to the constructor. shutDown shuts the tool down and then
 * stops that server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELNONOR.Licensing.ManagerTool.ToolApi;
using VELNONOR.Licensing.ManagerTool.RPC;

namespace VELNONOR.Licensing.ManagerTool
{
    /// <summary>
    /// Handles the incoming JsonRPC requests from cient
    /// </summary>
    public class RequestHandler
    {
        /// <summary>
        /// The single Tool that every request acts on; its log and background events are hooked up
        /// in the constructor.
        /// </summary>
        private Tool _tool = new Tool();
        private RPCServer _server;

        public RequestHandler(RPCServer s)
        {
            // The server is required because every notification and shutDown send through it or
            // stop it.
            _server = s ?? throw new ArgumentNullException();
            _tool.OnLogMessage += OnLogMessage;
            _tool.OnBackgroundEvent += OnBackgroundEvent;
        }

        public object Invoke(string method, JObject parameters)
        {
            // GetMethod matches the name case-sensitively against public methods, so "handshake"
            // is found while "Handshake" gives METHOD_NOT_FOUND.
            MethodInfo method_info = this.GetType().GetMethod(method);
            if (method_info == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.METHOD_NOT_FOUND);
            }

            // The params object is passed as the one argument, and whatever the handler returns
            // (including null) is the result; exceptions thrown inside the handler come back
            // wrapped in TargetInvocationException.
            return method_info.Invoke(this, new object [] { parameters });
        }

        public object handshake(JObject jObject)
        {
            if (jObject == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            // The observer is built from the caller's ProcessId and not stored; the reply reports
            // Success true whenever this line completes.
            var parentObserver = new ParentProcessObserver((int)jObject["ProcessId"]);
            return new JObject() { ["Success"] = true };
        }

        public object showManager(JObject jObject)
        {
            // Methods that take no parameters reject any params object, so the request must leave
            // params out.
            if (jObject != null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            _tool.ShowManager();

            return null;
        }

        public object setParentHandle(JObject jObject)
        {
            if (jObject == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            var handle = jObject["ParentHandle"];
            if (handle == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            // The handle arrives as a 64-bit number and keeps that value as an IntPtr, e.g. 132456
            // becomes handle 132456.
            var h = (IntPtr)handle.ToObject<long>();
            _tool.SetParentHandle(h);

            return null;
        }

        public object setCurrentCultureName(JObject jObject)
        {
            if (jObject == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            // The string cast gives null when CultureName is missing or JSON null, and the check
            // below catches that.
            string name = (string)jObject["CultureName"];
            if (name == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            _tool.SetCurrentCultureName(name);

            return null;
        }

        public object loginProduct(JObject jObject)
        {
            if (jObject == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            JArray products_info = (JArray)jObject["Products"];
            if (products_info == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            List<ProductInfo> products = products_info.ToObject<List<ProductInfo>>();
            JToken interactive = jObject["Interactive"];
            JToken required = jObject["Required"];
            // Interactive defaults to true and Required to false, so {"Products":[...]} alone asks
            // for an interactive, optional login.
            bool isInteractive = (interactive == null) || (bool)interactive;
            bool isRequired = (required != null) && (bool)required;

            Product prod = _tool.LoginProduct(products, isInteractive, isRequired);
            if (prod != null)
            {
                // Events are wired only for a real product, so its logout and log messages reach
                // the client; the product itself, or null, is serialized as the result.
                prod.OnLogout += OnLogout;
                prod.OnLogMessage += OnLogMessage;
            }

            return prod;
        }

        public object init(JObject jObject)
        {
            if (jObject == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            var appParamsToken = jObject["ApplicationParameters"];
            if (appParamsToken == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            // ToolOptions is optional; when it is absent, Init gets null options.
            var toolOptionsToken = jObject["ToolOptions"];

            // If the token is JSON null, ToObject yields null, the checks below are skipped, and
            // Init receives null parameters.
            ApplicationParameters appParams = appParamsToken.ToObject<ApplicationParameters>();
            if (appParams != null)
            {
                // Make sure all the properties are populated
                bool all_valid = appParams.GetType().GetProperties().All(p => p.GetValue(appParams) != null);
                // Each public property (AppName, Products, TrialInfo) must be present, e.g.
                // leaving out TrialInfo gives INVALID_PARAMS; this also ensures Products is not
                // null for the check below.
                if (!all_valid)
                {
                    return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
                }

                // Validate the products
                if (appParams.Products.Any(p => p.Id == null || p.Name == null || p.Features == null))
                {
                    return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
                }
            }

            ToolOptions toolOptions = toolOptionsToken == null ? null : toolOptionsToken.ToObject<ToolOptions>();
            bool didInit = _tool.Init(appParams, toolOptions);

            return new JObject() { ["Success"] = didInit };
        }

        public object updateFromString(JObject jObject)
        {
            if (jObject == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            // The content under the "v2c" key is passed to the tool unchanged.
            string v2c_content = (string)jObject["v2c"];
            if (v2c_content == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            bool success = _tool.UpdateFromString(v2c_content);

            return new JObject() { ["Success"] = success };
        }

        public object logoutAll(JObject jObject)
        {
            if (jObject != null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            _tool.LogoutAll();

            return null;
        }

        public object shutDown(JObject jObject)
        {
            if (jObject != null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            // The tool is shut down before the server is stopped.
            _tool.Shutdown();
            _server.Stop();

            return null;
        }

        public object logout(JObject jObject)
        {
            if (jObject == null)
            {
                return new JsonRPCError(JsonRPCError.ErrorCode.INVALID_PARAMS);
            }

            // The params object itself is read as a Product with its fields at the top level;
            // Newtonsoft uses the parameterless constructor, so this copy starts no checker
            // thread.
            Product prod = jObject.ToObject<Product>();
            _tool.Logout(prod);

            return null;
        }

        public void OnLogout(object sender, LogoutReason reason)
        {
            // The sender is always a Product, since this handler is attached only in loginProduct.
            Product prod = (Product)sender;
            JsonRPCNotification notif = new JsonRPCNotification()
            {
                Method = "OnLogout"
            };

            var prod_json = JObject.FromObject(prod);
            notif.Params = new JObject()
            {
                ["Product"] = prod_json,
                ["LogoutReason"] = (int)reason
            };

            var notif_json = JsonConvert.SerializeObject(notif);
            _server.SendToClient(notif_json);
        }

        public void OnLogMessage(object sender, LogMessage message)
        {
            JsonRPCNotification notif = new JsonRPCNotification()
            {
                Method = "OnLogMessage"
            };

            var msg_json = JObject.FromObject(message);
            notif.Params = new JObject() { ["LogMessage"] = msg_json };

            var notif_json = JsonConvert.SerializeObject(notif);
            _server.SendToClient(notif_json);
        }

        public void OnBackgroundEvent (object sender, BackgroundEvent backgroundEvent)
        {
            JsonRPCNotification notif = new JsonRPCNotification()
            {
                Method = "OnBackgroundEvent"
            };

            // The event's EventType and Message are serialized under the BackgroundEvent key.
            var eventJson = JObject.FromObject(backgroundEvent);
            notif.Params = new JObject() { ["BackgroundEvent"] = eventJson };

            var notif_json = JsonConvert.SerializeObject(notif);
            _server.SendToClient(notif_json);
        }

    }
}
