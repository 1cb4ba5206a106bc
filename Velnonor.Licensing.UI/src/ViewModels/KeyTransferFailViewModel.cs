/*
 * Backs the dialog shown after a key transfer fails, adding two commands to the base message
 * dialog. One opens an instructions web page in the default browser. The other lets the user save
 * a copy of the recovery file named by RecoverFileName to a location they choose.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Views.Controls;
using System.IO;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class KeyTransferFailViewModel : MessageViewModel
    {
        /// <summary>
        /// Gets or sets recovery file name.
        /// </summary>
        public string RecoverFileName { get; set; }

        /// <summary>
        /// Gets or sets command for koying the recovery file.
        /// </summary>
        public RelayCommand OnCopyFileCommand { get; set; }


        public RelayCommand RequestNavigateToInstructionsCommand { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyTransferFailViewModel"/> class.
        /// </summary>
        public KeyTransferFailViewModel(string title, MessageType messageType, DialogMode dialogMode) : base(title, messageType, dialogMode)
        {
            OnCopyFileCommand = new RelayCommand(SaveRecoveryFileAs);
            RequestNavigateToInstructionsCommand = new RelayCommand(RequestNavigateToInstructions);
        }

        private void RequestNavigateToInstructions(object obj)
        {
            var url = new Uri("https://knowledge.vendor.example/Essentials/Software/License_Update_for_Software?mt-learningpath=install_licensing");

            // UseShellExecute hands the address to the shell, which opens it with the registered
            // browser. Without it, Process.Start would try to run the URL as an executable.
            var ps = new ProcessStartInfo(url.ToString())
            {
                UseShellExecute = true,
                Verb = "open"
            };
            Process.Start(ps);
        }

        private void SaveRecoveryFileAs(object obj)
        {
            var dialog = new SaveFileDialog {
                                                Filter = "V2C file (*.v2c)|*.v2c",
                                                FileName = "KeyTransferRecoverFile.v2c",
                                                OverwritePrompt = true
                                            };
            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true (the user clicking
            // Save) continues. Cancelling or closing the dialog does nothing.
            if (result == true)
            {
                // The dialog has already asked before overwriting. File.Copy without the overwrite
                // flag throws when the destination exists, so the old file is removed first.
                if (File.Exists(dialog.FileName))
                {
                    File.Delete(dialog.FileName);
                }

                File.Copy(RecoverFileName, dialog.FileName);
            }
        }
    }
}
