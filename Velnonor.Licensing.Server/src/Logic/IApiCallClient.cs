using System.Threading.Tasks;
using System.Net.Http;
using System;

namespace Velnonor.Licensing.Server.Logic;


/// <include file='Documentation/IApiCallClient.xml' path='IApiCallClient/members[@name="interface"]/summary'/>
public interface IApiCallClient
{
    /// <include file='Documentation/IApiCallClient.xml' path='IApiCallClient/members[@name="PostAsync"]/summary'/>
    Task<HttpResponseMessage> PostAsync(string endpoint, string body, TimeSpan? timeout = null);
}
