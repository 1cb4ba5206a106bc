/*
 * Turns any object that can be serialized by data contract into a UTF-8 JSON request body for
 * HttpClient.
 */
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
namespace Velnonor.Licensing.Logic.Helpers
{
    internal class SerializationHelper
    {
        internal static StringContent GetJsonContent(object args)
        {
            using (var writer = new MemoryStream())
            {
                // The serializer is built for the runtime type of args, so a null args throws
                // here.
                var serializer = new DataContractJsonSerializer(args.GetType());
                serializer.WriteObject(writer, args);
                byte[] contentBytes = writer.ToArray();
                writer.Close();
                // The serializer writes UTF-8 bytes. They are decoded to a string here, and
                // StringContent encodes them again as UTF-8 with the application/json media type.
                return new StringContent(Encoding.UTF8.GetString(contentBytes, 0, contentBytes.Length), Encoding.UTF8, "application/json");
            }
        }
    }
}
