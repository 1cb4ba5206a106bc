/*
 * Shows the key transfer page, filling its instructions with the WizardViewModel's application
 * name. Next is raised when the view model's ProductActivated fires, and the hyperlink runs the
 * view model's transfer command with the hosting window. Back and Close only re-raise their events
 * for the wizard that owns the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;

namespace Velnonor.Licensing.Ux.Views.TransferKeyWorkflow
{
    /// <summary>
    /// Interaction logic for TransferKeyControl.xaml
    /// </summary>
    public partial class TransferKeyControl
    {
        public TransferKeyControl()
        {
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        /// <summary>
        /// Along with filling in the text, load subscribes OnNextButtonClick to the view model's
        /// ProductActivated, so an activation moves the wizard forward without a button click.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            ((WizardViewModel)DataContext).ProductActivated += OnNextButtonClick;
            var appName = ((WizardViewModel)DataContext).ApplicationName;
            // The formatted instruction goes into KeyIdTextBox, with the application name in its
            // single placeholder.
            KeyIdTextBox.Text = String.Format(Properties.Resources.LicensingWizard_TransferKeyInstruction, appName);
        }

        private void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            
            // The incoming sender is passed through, so when the view model's activation triggers
            // this, listeners receive that sender rather than this control.
            NextButtonClicked?.Invoke(sender, e);
        }

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            BackButtonClicked?.Invoke(sender, e);
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            CloseButtonClicked?.Invoke(sender, e);
        }

        public event EventHandler BackButtonClicked;
        public event EventHandler NextButtonClicked;
        public event EventHandler CloseButtonClicked;


        /// <summary>
        /// The window hosting this control is passed as the command parameter; Window.GetWindow
        /// returns null when the control is not in a window.
        /// </summary>
        private void OnHyperlinkClicked(object sender, RoutedEventArgs e)
        {
            ((WizardViewModel)DataContext).TransferWithRUSCommand.Execute(Window.GetWindow(this));
        }

       
    }
}
