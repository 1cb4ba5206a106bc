/*
 * Error object of a JSON-RPC response. Newtonsoft writes Code and Message under the names code and
 * message.
 */
using Newtonsoft.Json;

namespace VELNONOR.Licensing.ManagerTool.RPC
{
    /// <summary>
    /// The error member of a JSON-RPC 2.0 response, with the specification's codes.
    /// </summary>
    public class JsonRPCError
    {
        public enum ErrorCode
        {
            PARSE_ERROR = -32700,
            INVALID_REQUEST = -32600,
            METHOD_NOT_FOUND = -32601,
            INVALID_PARAMS = -32602,
            INTERNAL_ERROR = -32603
        }

        /// <summary>
        /// Without a message, the name of the enum member is used, e.g. METHOD_NOT_FOUND.
        /// </summary>
        public JsonRPCError(ErrorCode code)
            : this(code, code.ToString())
        {
        }

        public JsonRPCError(ErrorCode code, string message)
        {
            // The code is stored as an integer so it serialises as a number, e.g. -32601.
            Code = (int)code;
            Message = message;
        }

        [JsonProperty("code")]
        public int Code { get; }

        [JsonProperty("message")]
        public string Message { get; }
    }
}
