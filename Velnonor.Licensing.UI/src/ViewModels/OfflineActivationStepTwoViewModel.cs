/*
 * Backs the second offline activation step, which moves between steps one and three through the
 * mediator and opens the activation web portal.
 */
using Velnonor.Licensing.UI.Commands;
using System;
using System.Diagnostics;
using System.Windows;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.UI.Views.Controls;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class OfflineActivationStepTwoViewModel : BaseViewModel
    {
        #region Private Members

        private readonly IMediator _mediator;

        #endregion

        #region Properties

        public DelegateCommand NextButtonCommand { get; set; }
        public DelegateCommand BackButtonCommand { get; set; }
        public DelegateCommand NavigateCommand { get; set; }

        #endregion

        #region Constructor

        public OfflineActivationStepTwoViewModel(IMediator navigationMediator)
        {
            _mediator = navigationMediator;

            NextButtonCommand = new DelegateCommand(NextButtonClicked);
            BackButtonCommand = new DelegateCommand(BackButtonClicked);
            NavigateCommand = new DelegateCommand(OnNavigate);
        }

        #endregion

        #region Private Methods

        private void NextButtonClicked()
        {
            // Moves forward without any check; this step has no input of its own.
            _mediator.Send(new NavigationRequest { Page = AppPage.OfflineActivationStep3 });
        }

        private void BackButtonClicked()
        {
            _mediator.Send(new NavigationRequest { Page = AppPage.OfflineActivationStep1 });
        }

        private void OnNavigate()
        {
            var url = Resources.OfflineActivation_WebPortal;

            // UseShellExecute lets the operating system open the portal address with its default
            // handler; without it the address would be started as an executable and fail.
            try
            {
                Process.Start(new ProcessStartInfo(url)
                {
                    UseShellExecute = true,
                    Verb = "open"
                });
            }
            catch (Exception exc)
            {
                // Any failure to launch is shown as an error dialog with the exception message,
                // owned by the main window so it stays above it.
                var dialog = new PromptDialogControl
                {
                    DataContext = new MessageViewModel(
                        Resources.LicensingWizard_OfflineActivation,
                        MessageType.Error,
                        DialogMode.Ok)
                    {
                        Message = exc.Message
                    }
                };

                dialog.Owner = Application.Current.MainWindow;
                dialog.Show();
            }
        }

        #endregion
    }
}
