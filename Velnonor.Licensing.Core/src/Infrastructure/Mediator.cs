/*
 * Routes requests to handlers registered per request type. A concurrent map holds one delegate per
 * type, and repeated registrations are combined into a multicast delegate that runs the handlers
 * in registration order.
 */
using System;
using System.Collections.Concurrent;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class Mediator : IMediator
    {
        private readonly ConcurrentDictionary<Type, RequestDelegate.Handler> _requestHandlers;

        public Mediator()
        {
            _requestHandlers = new ConcurrentDictionary<Type, RequestDelegate.Handler>();
        }

        public void RegisterHandler<TRequest>(Action<TRequest> handler) where TRequest : IRequest
        {
            _requestHandlers.AddOrUpdate(typeof(TRequest), new RequestDelegate.Handler((IRequest p) => handler((TRequest)p)), (Type t, RequestDelegate.Handler h) => h += new RequestDelegate.Handler((IRequest p) => handler((TRequest)p)));
        }

        public void Send<TRequest>(TRequest request) where TRequest : IRequest
        {
            // The lookup uses the compile-time TRequest, not the runtime type, and throws
            // KeyNotFoundException when no handler was ever registered for it.
            _requestHandlers[typeof(TRequest)]?.Invoke(request);
        }
    }
}
