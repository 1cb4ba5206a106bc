using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELNONOR.Licensing.ManagerTool.RPC
{
    /// <summary>
    /// A JSON-RPC 2.0 notification (a request without an id) sent to the client.
    /// </summary>
    public class JsonRPCNotification
    {
        [JsonProperty("jsonrpc")]
        public string JsonRpc => RPCServer.Version;

        [JsonProperty("method")]
        public string Method { get; set; }

        [JsonProperty("params")]
        public JObject Params { get; set; }
    }
}
