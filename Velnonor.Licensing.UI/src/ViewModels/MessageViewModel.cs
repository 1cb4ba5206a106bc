/*
 * Backs a modal message dialog. It holds a title and message text, the message type flags that
 * decide which look the view shows, and either an OK button or a Yes/No pair. Each closing button
 * sets DialogResult and then closes the Window passed in as the command parameter, so the caller
 * reads DialogResult once the window has closed. The manager link, text box and "ask again"
 * sections start hidden, and callers reveal them by setting their visibility properties.
 */
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Helpers;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using MessageBox = System.Windows.Forms.MessageBox;
using Clipboard = System.Windows.Forms.Clipboard;

namespace Velnonor.Licensing.UI.ViewModels;

public class MessageViewModel : BaseViewModel
{
    private DialogMode _dialogMode;
    private DrawingImage _messageIcon;
    private bool _supportMessageIsVisible;
    private readonly MessageType _messageType;

    /// <summary>
    /// Shorthand for an Information message with a single OK button.
    /// </summary>
    public MessageViewModel(
        string title)
    : this(title, MessageType.Information, DialogMode.Ok)
    {
    }

    public MessageViewModel(
        string title,
        MessageType messageType,
        DialogMode dialogMode)
    {
        Title = title;
        _messageType = messageType;

        // These setters raise no change notification, so a caller must set them before the view
        // binds.
        ManagerLinkVisibility = Visibility.Hidden;
        AskAgainVisibility = Visibility.Hidden;
        TextBoxVisibility = Visibility.Hidden;

        // Yes reuses ExecuteOk, so Yes and OK give the same result, while No gives Exit.
        OkButtonCommand = new RelayCommand(ExecuteOk, CanExit);
        YesButtonCommand = new RelayCommand(ExecuteOk, CanExit);
        NoButtonCommand = new RelayCommand(ExecuteCancel, CanExit);
        CopyToClipboardCommand = new RelayCommand(CopyMessageToClipboard, CanExit);
        OpenLicenseManagerCommand = new RelayCommand(OpenLicenseManager, CanExit);
        VelnonorSupportCommand = new RelayCommand(OpenVelnonorSupport, CanOpenVelnonorSupport);

        // Assigned through the property rather than the field so the matching pair of button
        // visibilities is computed.
        DialogMode = dialogMode;
    }

    public string Title { get; set; }

    /// <summary>
    /// Raises the notification on every set, even when the value is unchanged.
    /// </summary>
    public bool SupportMessageIsVisible
    {
        get => _supportMessageIsVisible;
        set
        {
            _supportMessageIsVisible = value;
            OnPropertyChanged(nameof(SupportMessageIsVisible));
        }
    }

    public DialogMode DialogMode
    {
        get => _dialogMode;
        set
        {
            _dialogMode = value;
            // Only Ok shows the single button; every other mode shows the Yes/No pair.
            if (_dialogMode == DialogMode.Ok)
            {
                YesNoModeIsActive = Visibility.Hidden;
                OkModeIsActive = Visibility.Visible;
            }
            else
            {
                OkModeIsActive = Visibility.Hidden;
                YesNoModeIsActive = Visibility.Visible;
            }
        }
    }

    public bool IsInformation => _messageType.Equals(MessageType.Information);

    public bool IsWarning => _messageType.Equals(MessageType.Warning);

    public bool IsError => _messageType.Equals(MessageType.Error);

    public bool IsQuestion => _messageType.Equals(MessageType.Question);

    /// <summary>
    /// Stays at its initial default if the window is closed without using one of the closing
    /// commands.
    /// </summary>
    public MessageResult DialogResult { get; private set; }

    public Visibility ManagerLinkVisibility { get; set; }

    public Visibility TextBoxVisibility { get; set; }

    public Visibility AskAgainVisibility { get; set; }

    public Visibility OkModeIsActive { get; set; }

    public Visibility YesNoModeIsActive { get; set; }

    public string Message { get; set; }

    public string TextBoxContent { get; set; }

    public DrawingImage MessageIcon
    {
        get => _messageIcon;
        set
        {
            _messageIcon = value;
            OnPropertyChanged(nameof(MessageIcon));
        }
    }

    public bool DontAskAgain { get; set; }

    public RelayCommand OkButtonCommand { get; set; }

    public RelayCommand YesButtonCommand { get; set; }

    public RelayCommand NoButtonCommand { get; set; }

    public RelayCommand CopyToClipboardCommand { get; set; }

    public RelayCommand OpenLicenseManagerCommand { get; set; }

    public RelayCommand VelnonorSupportCommand { get; set; }

    /// <summary>
    /// With DontAskAgain checked this yields OkDontAskAgain; otherwise it yields Ok.
    /// </summary>
    private void ExecuteOk(object obj)
    {
        DialogResult = DontAskAgain
            ? MessageResult.OkDontAskAgain
            : MessageResult.Ok;

        CloseWindow(obj);
    }

    private void ExecuteCancel(object obj)
    {
        DialogResult = MessageResult.Exit;
        CloseWindow(obj);
    }

    private void OpenLicenseManager(object obj)
    {
        DialogResult = MessageResult.ManageLicenses;
        CloseWindow(obj);
    }

    /// <summary>
    /// Example: Message "Failed" and TextBoxContent "at X" become "Message:", "Failed", "Stack
    /// Trace:", "at X" on four CRLF-separated lines.
    /// </summary>
    private void CopyMessageToClipboard(object obj)
    {
        Clipboard.SetText(
            string.Format(
                "Message:\r\n{0}\r\nStack Trace:\r\n{1}",
                Message,
                TextBoxContent));
    }

    /// <summary>
    /// Shared by every command except support, so those commands are always enabled.
    /// </summary>
    private bool CanExit(object arg) { return true; }

    /// <summary>
    /// Expects the view to pass its Window; for any other parameter, including null, the result is
    /// set but the window stays open.
    /// </summary>
    private void CloseWindow(object obj)
    {
        if (obj is Window window)
        {
            window.Close();
        }
    }

    private bool CanOpenVelnonorSupport(object arg) { return true; }

    /// <summary>
    /// Opens a fixed support page through the shell's default handler, without closing the dialog
    /// or changing DialogResult.
    /// </summary>
    private void OpenVelnonorSupport(object obj)
    {
        var urlToOpen = new Uri("https://knowledge.vendor.example/support/technical-support-hours").ToString();
        Process.Start(new ProcessStartInfo(urlToOpen) { UseShellExecute = true });
    }
}
