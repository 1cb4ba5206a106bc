/*
 * View model that keeps the mediator passed to its constructor and inherits everything else,
 * including change notification and call metadata, from BaseViewModel.
 */
namespace Velnonor.Licensing.UI.ViewModels
{
    using Velnonor.Licensing.Core.Infrastructure;
    using Velnonor.Licensing.Core.Mediator;

    public class ActivationProgressIndicatorViewModel : BaseViewModel
    {
        private IMediator _navigationMediator;

        public ActivationProgressIndicatorViewModel(IMediator navigationMediator)
        {
            this._navigationMediator = navigationMediator;
        }
    }
}
