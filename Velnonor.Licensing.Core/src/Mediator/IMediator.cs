/*
 * Handlers are registered per request type, and Send passes a request to the handler registered
 * for its type.
 */
using System;
using Velnonor.Licensing.Core.Mediator.Requests;

namespace Velnonor.Licensing.Core.Mediator
{
    public interface IMediator
    {
        void RegisterHandler<TRequest>(Action<TRequest> handler)
            where TRequest : IRequest;

        void Send<TRequest>(TRequest request)
            where TRequest : IRequest;
    }
}
