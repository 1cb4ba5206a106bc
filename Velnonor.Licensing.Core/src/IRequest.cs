namespace Velnonor.Licensing.Core
{
    /// <summary>
    /// Marker for every message the mediator carries; handlers are keyed by the request's type.
    /// </summary>
    public interface IRequest
    {
    }
}
