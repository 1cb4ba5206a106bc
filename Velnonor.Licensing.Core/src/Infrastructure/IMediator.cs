/*
 * Declares a mediator where Action handlers are registered by request type and requests are sent,
 * both limited to IRequest types.
 */
using System;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public interface IMediator
    {
        void RegisterHandler<TRequest>(Action<TRequest> handler) where TRequest : IRequest;
        void Send<TRequest>(TRequest request) where TRequest : IRequest;
    }
}
