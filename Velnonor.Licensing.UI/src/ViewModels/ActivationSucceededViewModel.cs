/*
 * View model with one command: invoking it sends a NavigationRequest for AppPage.Licenses through
 * the mediator supplied at construction.
 */
namespace Velnonor.Licensing.UI.ViewModels
{
    using Velnonor.Licensing.Core.Infrastructure;
    using Velnonor.Licensing.Core.Mediator;
    using Velnonor.Licensing.Core.Mediator.Requests;
    using Velnonor.Licensing.UI.Commands;

    public class ActivationSucceededViewModel : BaseViewModel
    {
        private IMediator _navigationMediator;

        public ActivationSucceededViewModel(IMediator navigationMediator)
        {
            this._navigationMediator = navigationMediator;
            // The command is created once here; the auto-property setter raises no
            // PropertyChanged, so existing bindings would not see a command assigned later.
            this.OnCloseButtonClicked = new DelegateCommand(this.CloseButtonCommand);
        }

        public DelegateCommand OnCloseButtonClicked { get; set; }

        private void CloseButtonCommand()
        {
            this._navigationMediator.Send(new NavigationRequest { Page = AppPage.Licenses });
        }
    }
}
