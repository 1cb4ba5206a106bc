/*
 * Routes requests to handlers by request type. RegisterHandler stores a delegate per type, and
 * Send looks that delegate up and invokes it. The lookup uses the compile-time generic argument,
 * not the runtime type of the request.
 */
using System;
using System.Collections.Concurrent;

namespace Velnonor.Licensing.Core.Mediator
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
            // A first registration adds a wrapper that casts the IRequest back to TRequest. Later
            // registrations combine into a multicast delegate, so every handler for the type runs
            // in registration order.
            _requestHandlers.AddOrUpdate(typeof(TRequest),
                p => handler.Invoke((TRequest)p),
                (t, h) => h += (p => handler.Invoke((TRequest)p)));
        }

        public void Send<TRequest>(TRequest request) where TRequest : IRequest
        {
            // When no handler was registered, handle stays null and the request is dropped without
            // error.
            _requestHandlers.TryGetValue(typeof(TRequest), out var handle);

            handle?.Invoke(request);
        }
    }
}
