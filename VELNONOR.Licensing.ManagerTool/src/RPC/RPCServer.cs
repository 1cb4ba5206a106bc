/*
 * Reads JSON-RPC messages line by line, turns each into a reply and writes it back. MainLoop
 * passes each non-blank line to HandleMessage, which parses and checks it, calls RequestHandler by
 * method name and turns any exception into an error; Response then builds the reply.
 * SendToClient's lock keeps replies and notifications from other callers from mixing on the
 * output. Stop only sets a flag, so the loop ends after its current read and reply.
 */
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELNONOR.Licensing.ManagerTool.RPC
{
    /// <summary>
    /// JSON-RPC 2.0 over the standard streams of the process that started the tool (-NOGUI): one
    /// message per line. Requests come in on stdin and are answered on stdout in order;
    /// notifications to the client go out on stdout between answers.
    /// </summary>
    public class RPCServer
    {
        public const string Version = "2.0";

        private readonly TextReader _input;
        private readonly TextWriter _output;
        private readonly object _outputLock = new object();
        private readonly RequestHandler _handler;
        /// <summary>
        /// Volatile so that a Stop from another thread is seen at the loop's next check.
        /// </summary>
        private volatile bool _stopped;

        public RPCServer()
            : this(Console.In, Console.Out)
        {
        }

        public RPCServer(TextReader input, TextWriter output)
        {
            _input = input;
            _output = output;
            _handler = new RequestHandler(this);
        }

        /// <summary>
        /// Handles requests until the client closes stdin or a request stops the server.
        /// </summary>
        public void MainLoop()
        {
            string line;
            // ReadLine returns null once the client closes the input, which ends the loop.
            while (!_stopped && (line = _input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                JObject response = HandleMessage(line);
                if (response != null)
                {
                    SendToClient(response.ToString(Formatting.None));
                }
            }
        }

        public void Stop()
        {
            _stopped = true;
        }

        public void SendToClient(string message)
        {
            lock (_outputLock)
            {
                // Writing and flushing under the lock sends each message whole and at once.
                _output.WriteLine(message);
                _output.Flush();
            }
        }

        /// <summary>
        /// The response to one message, or null for a notification (a request without an id).
        /// </summary>
        private JObject HandleMessage(string line)
        {
            JObject request;
            try
            {
                request = JObject.Parse(line);
            }
            catch (JsonReaderException)
            {
                // The id cannot be read from unparsable text, so the error carries a null id.
                return Response(JValue.CreateNull(), null, new JsonRPCError(JsonRPCError.ErrorCode.PARSE_ERROR));
            }

            JToken id = request["id"];
            string method = (string)request["method"];
            JToken parameters = request["params"];
            // Params must be absent, null or an object: for example, an array such as [1,2] gets
            // INVALID_REQUEST.
            if (method == null || (parameters != null && parameters.Type != JTokenType.Object && parameters.Type != JTokenType.Null))
            {
                return Response(id ?? JValue.CreateNull(), null, new JsonRPCError(JsonRPCError.ErrorCode.INVALID_REQUEST));
            }

            object result;
            try
            {
                // An absent or null params reaches the handler as null.
                result = _handler.Invoke(method, parameters as JObject);
            }
            catch (TargetInvocationException e)
            {
                // The inner exception's message is reported in place of the wrapper's.
                result = new JsonRPCError(JsonRPCError.ErrorCode.INTERNAL_ERROR, e.InnerException?.Message ?? e.Message);
            }
            catch (Exception e)
            {
                result = new JsonRPCError(JsonRPCError.ErrorCode.INTERNAL_ERROR, e.Message);
            }

            // A notification is still run, but even its error is not answered.
            if (id == null)
            {
                return null;
            }

            // A JsonRPCError returned by the handler is sent as an error, not as a result.
            var error = result as JsonRPCError;
            return error != null ? Response(id, null, error) : Response(id, result, null);
        }

        private static JObject Response(JToken id, object result, JsonRPCError error)
        {
            var response = new JObject { ["jsonrpc"] = Version };
            if (error != null)
            {
                response["error"] = JObject.FromObject(error);
            }
            else
            {
                // A null result is written as an explicit JSON null, so the reply always has a
                // result member.
                response["result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result);
            }

            response["id"] = id;
            return response;
        }
    }
}
