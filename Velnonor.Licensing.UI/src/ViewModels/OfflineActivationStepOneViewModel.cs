/*
 * First step of offline activation. It lets the user save a fingerprint .c2v file for one of two
 * fixed vendor keys, and go back to the activation page or on to step two. Saving asks for a file
 * name first. It then requests the content from the client created in the constructor, and either
 * writes the content or shows an error dialog.
 */
using Velnonor.Licensing.UI.Commands;
using System;
using System.IO;
using System.Windows;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.UI.Views.Controls;
using VELNONOR.Presentation.Controls;
using Forms = System.Windows.Forms;


namespace Velnonor.Licensing.UI.ViewModels
{
    public class OfflineActivationStepOneViewModel : BaseViewModel
    {
        /// <summary>
        /// Back and Next only send page requests through this mediator; Next proceeds whether or
        /// not a fingerprint was saved.
        /// </summary>
        private IMediator _mediator;

        //Buttons
        public DelegateCommand NextButtonCommand { get; set; }
        public DelegateCommand BackButtonCommand { get; set; }
        public DelegateCommand C2VButtonCommandVELNONOR { get; set; }
        public DelegateCommand C2VButtonCommandBuildIT { get; set; }
        public OfflineActivationStepOneViewModel(IAppToServerFactory appToServerFactory, IMediator navigationMediator)
        {
            // SaveC2V relies on this client being set here.
            AppToServerClient = appToServerFactory.CreateClient();
            _mediator = navigationMediator;
            //Buttons
            NextButtonCommand = new DelegateCommand(NextButtonClicked);
            BackButtonCommand = new DelegateCommand(BackButtonClicked);
            C2VButtonCommandVELNONOR = new DelegateCommand(C2VButtonClickedVELNONOR);
            C2VButtonCommandBuildIT = new DelegateCommand(C2VButtonClickedBuildIT);
        }

        private void BackButtonClicked()
        {
            _mediator.Send(new NavigationRequest()
            {
                Page = AppPage.ActivateLicense
            });
        }


        private void NextButtonClicked()
        {
            _mediator.Send(new NavigationRequest()
            {
                Page = AppPage.OfflineActivationStep2
            });
        }


        private void C2VButtonClickedVELNONOR()
        {
            
            // Each C2V button passes its own fixed vendor key string, the only difference between
            // the two handlers.
            SaveC2V("79264");
        }
        
        private void C2VButtonClickedBuildIT()
        {
            
            SaveC2V("2147484");
        }

        private void SaveC2V(string vendorID)
        {
            // Suggested name is fingerprint_ plus a 14-digit local timestamp and .c2v; the user
            // may change it, and the ref call replaces it with the chosen full path.
            string fileName = "fingerprint_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".c2v";

            // On any result other than OK, no server call is made and no file is written.
            if (SelectFilenameToSave(ref fileName) == Forms.DialogResult.OK)
            {
                var reply = AppToServerClient.GetFingerprintContent(new GetFingerprintContentRequest
                {
                    Vendorkey = vendorID
                }, null);
                // On success, Content overwrites any existing file at the chosen path; otherwise
                // an error message is shown instead.
                if (reply.Success)
                {
                    string fileContent = reply.Content;
                    File.WriteAllText(fileName, fileContent);
                }
                else
                {
                    // The dialog is non-modal and owned by the main window; Show returns at once,
                    // so SaveC2V finishes while the message is still open.
                    var dialog = new PromptDialogControl();
                    var message = new MessageViewModel(Resources.LicensingWizard_OfflineActivation, MessageType.Error, DialogMode.Ok)
                    {
                        Message = Resources.Activation_FailedToApply
                    };
                    dialog.DataContext = message;
                    dialog.Owner = System.Windows.Application.Current.MainWindow;
                    dialog.Show();
                }
            }
        }

        /// <summary>
        /// Only on OK is fileName rewritten with the chosen path and OK returned; every other
        /// dialog result is reported as Cancel and leaves fileName unchanged.
        /// </summary>
        private Forms.DialogResult SelectFilenameToSave(ref string fileName)
        {
            var saveFileDialog = new Forms.SaveFileDialog()
            {
                FileName = fileName,
                Filter = Resources.General_CustomerToVendorFileFilter,
                Title = Resources.General_SaveInformationFile
            };
            if (saveFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;
                return Forms.DialogResult.OK;
            }

            return Forms.DialogResult.Cancel;
        }
    }
}
