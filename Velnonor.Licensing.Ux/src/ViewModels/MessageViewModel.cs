using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Velnonor.Licensing.Ux.Infrastructure;

namespace Velnonor.Licensing.Ux.ViewModels
{
    /// <summary>
    /// MessageViewModel class
    /// </summary>
    public class MessageViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region members

        private DialogMode _dialogMode;
        private BitmapSource _messageIcon;

        #region Icons used in the message boxes

        private BitmapSource _infoIcon;
        private BitmapSource _exceptionIcon;
        private BitmapSource _questionIcon;
        private BitmapSource _warningIcon;
        private bool _supportMessageIsVisible;

        #endregion Icons used in the message boxes

        #endregion members

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageViewModel" /> class
        /// with <see cref="MessageType.Warning"/>
        /// </summary>
        /// <param name="title">The title.</param>
        public MessageViewModel(string title)
            : this(title, MessageType.Warning)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageViewModel" /> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="messageType">Type of the message.</param>
        public MessageViewModel(string title, MessageType messageType)
        {
            this.Title = title;
            // Icons are built before the icon is picked, because GetMessageIconSource returns the
            // cached fields and would return null if it ran first.
            InitializeIcons();

            // An unknown message type falls back to the information icon, so MessageIcon is never
            // left null here.
            this.MessageIcon = GetMessageIconSource(messageType);
            this.ManagerLinkVisibility = Visibility.Collapsed;
            this.AskAgainVisibility = Visibility.Collapsed;
            this.ManagerLinkVisibility = Visibility.Collapsed;
            this.TextBoxVisibility = Visibility.Collapsed;

            // Yes and Ok share ExecuteOk, so a yes/no dialog reports Ok or OkDontAskAgain for Yes,
            // never a separate yes value.
            this.OkButtonCommand = new RelayCommand(ExecuteOk, CanExit);
            this.YesButtonCommand = new RelayCommand(ExecuteOk, CanExit);
            // No maps to MessageResult.Exit, the same result a caller would see for any cancel
            // path through this command.
            this.NoButtonCommand = new RelayCommand(ExecuteCancel, CanExit);
            this.CopyToClipboardCommand = new RelayCommand(CopyMessageToClipboard, CanExit);
            this.OpenLicenseManagerCommand = new RelayCommand(OpenLicenseManager, CanExit);
            this.VelnonorSupportCommand = new RelayCommand(OpenVelnonorSupport, CanOpenVelnonorSupport);
            // Set last and through the property so that the Ok and yes/no button visibilities are
            // derived from the mode instead of being left at their default.
            this.DialogMode = DialogMode.Ok;
        }

        /// <summary>
        /// Returns the message icon source depending on the message type <see cref="MessageType"/>.
        /// </summary>
        /// <param name="messageType">Type of the message.</param>
        /// <returns></returns>
        private BitmapSource GetMessageIconSource(MessageType messageType)
        {
            switch (messageType)
            {
                case MessageType.Information:
                    return this._infoIcon;
                case MessageType.Error:
                    return this._exceptionIcon;
                case MessageType.Question:
                    return this._questionIcon;
                case MessageType.Warning:
                    return this._warningIcon;
            }

            // Reached only for enum values not listed above, including values cast from an integer
            // outside the defined range.
            return this._infoIcon;
        }

        /// <summary>
        /// Initializes the icons which are used for the messges.
        /// </summary>
        private void InitializeIcons()
        {
            this._infoIcon = GetIconSource(SystemIcons.Information);
            // Freezing makes each bitmap read-only, which lets WPF share it and use it from
            // threads other than the one that created it.
            this._infoIcon.Freeze();
            this._exceptionIcon = GetIconSource(SystemIcons.Error);
            this._exceptionIcon.Freeze();
            this._questionIcon = GetIconSource(SystemIcons.Question);
            this._questionIcon.Freeze();
            this._warningIcon = GetIconSource(SystemIcons.Warning);
            this._warningIcon.Freeze();
        }

        /// <summary>
        /// Gets the icon source from icon.
        /// </summary>
        /// <param name="icon">The icon.</param>
        /// <returns></returns>
        public static BitmapSource GetIconSource(Icon icon)
        {
            // The HIcon is converted at the icon's own size because the rectangle is empty and no
            // size options are given; SystemIcons owns the handle, so it is not destroyed here.
            return Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Defines, if the hyperlink and the "+" buttons are visible
        /// </summary>
        /// <value>The support message is visible.</value>
        public bool SupportMessageIsVisible
        {
            get
            {
                return this._supportMessageIsVisible;
            }

            set
            {
                this._supportMessageIsVisible = value;
                this.OnPropertyChanged("SupportMessageIsVisible");
            }
        }

        /// <summary>
        /// Gets or sets the dialog mode (<see cref="DialogMode"/>).
        /// </summary>
        /// <value>The mode of the dialog.</value>
        public DialogMode DialogMode
        {
            get
            {
                return this._dialogMode;
            }

            set
            {
                this._dialogMode = value;

                // Any mode other than Ok shows the yes/no buttons, so a new DialogMode value would
                // be treated as yes/no.
                if (this._dialogMode == DialogMode.Ok)
                {
                    // These visibilities raise no change notification, so switching the mode after
                    // the view has bound keeps the old buttons on screen.
                    YesNoModeIsActive = System.Windows.Visibility.Collapsed;
                    OkModeIsActive = System.Windows.Visibility.Visible;
                }
                else
                {
                    OkModeIsActive = System.Windows.Visibility.Collapsed;
                    YesNoModeIsActive = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Gets or sets the dialog result.
        /// </summary>
        /// <value>The result.</value>
        public MessageResult DialogResult { get; private set; }

        /// <summary>
        /// Gets or sets the manager link visibility.
        /// </summary>
        /// <value>The manager link visibility.</value>
        public Visibility ManagerLinkVisibility { get; set; }

        /// <summary>
        /// Gets or sets the text box visibility.
        /// </summary>
        /// <value>The text box visibility.</value>
        public Visibility TextBoxVisibility { get; set; }

        /// <summary>
        /// Gets or sets the ask again visibility.
        /// </summary>
        /// <value>The ask again visibility.</value>
        public Visibility AskAgainVisibility { get; set; }

        /// <summary>
        /// Gets or sets the ok mode is active.
        /// </summary>
        /// <value>The ok mode is active.</value>
        public Visibility OkModeIsActive { get; set; }

        /// <summary>
        /// Gets or sets the yes no mode is active.
        /// </summary>
        /// <value>The yes no mode is active.</value>
        public Visibility YesNoModeIsActive { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the content of the text box.
        /// </summary>
        /// <value>The content of the text box.</value>
        public string TextBoxContent { get; set; }

        /// <summary>
        /// Gets or sets the message icon.
        /// </summary>
        /// <value>The message icon.</value>
        public BitmapSource MessageIcon
        {
            get
            {
                return _messageIcon;
            }

            set
            {
                this._messageIcon = value;
                this.OnPropertyChanged("MessageIcon");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [dont ask again].
        /// </summary>
        /// <value>
        /// <c>true</c> if [dont ask again]; otherwise, <c>false</c>.
        /// </value>
        public bool DontAskAgain { get; set; }
        
        #endregion properties

        #region commands

        /// <summary>
        /// Gets or sets the ok button command.
        /// </summary>
        /// <value>The ok button command.</value>
        public RelayCommand OkButtonCommand
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the yes button command.
        /// </summary>
        /// <value>The yes button command.</value>
        public RelayCommand YesButtonCommand
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the no button command.
        /// </summary>
        /// <value>The no button command.</value>
        public RelayCommand NoButtonCommand
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the copy to clipboard command.
        /// </summary>
        /// <value>The copy to clipboard command.</value>
        public RelayCommand CopyToClipboardCommand
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the open license manager command.
        /// </summary>
        /// <value>The open license manager command.</value>
        public RelayCommand OpenLicenseManagerCommand
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the command for the velnonor support dialog.
        /// </summary>
        /// <value>The velnonor support command.</value>
        public RelayCommand VelnonorSupportCommand
        {
            get; set;
        }
        #endregion commands

        #region command handlers

        private bool CanOpenManager(object arg)
        {
            return true;
        }

        private void ExecuteOk(object obj)
        {
            // DontAskAgain is read at the moment of the click, so the check box must be bound
            // two-way for it to reach the result.
            this.DialogResult = DontAskAgain ? MessageResult.OkDontAskAgain : MessageResult.Ok;
            // The command parameter must be the Window; with any other value the result is set but
            // the dialog stays open.
            CloseWindow(obj);
        }

        private void ExecuteCancel(object obj)
        {
            this.DialogResult = MessageResult.Exit;
            CloseWindow(obj);
        }

        private void OpenLicenseManager(object obj)
        {
            this.DialogResult = MessageResult.ManageLicenses;
            CloseWindow(obj);
        }

        private void CopyMessageToClipboard(object obj)
        {
            // The text box content is written under the "Stack Trace" heading; a null Message or
            // TextBoxContent is formatted as an empty string.
            string messageToCopy = "Message:\r\n{0}\r\nStack Trace:\r\n{1}";

            string messageWithoutTags = string.Format(messageToCopy, Message, TextBoxContent);
            // The Windows Forms clipboard needs an STA thread and throws if another process is
            // holding the clipboard open.
            System.Windows.Forms.Clipboard.SetText(messageWithoutTags);
        }

        /// <summary>
        /// Determines whether this instance [can exit] the specified argument.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can exit] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Binding in XAML")]
        private bool CanExit(object arg)
        {
            return true;
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void CloseWindow(object obj)
        {
            var window = obj as System.Windows.Window;
            if (window != null)
            {
                window.Close();
            }
        }

        private bool CanOpenVelnonorSupport(object arg)
        {
            return true;
        }

        private void OpenVelnonorSupport(object obj)
        {
            var url = new Uri(
                "https://support.example/technical-support-hours");
            // Passing a URL to Process.Start opens it with the shell's default handler for the
            // scheme, normally the browser.
            Process.Start(new ProcessStartInfo(url.ToString()) { UseShellExecute = true });
        }

        #endregion command handlers

        #region INotifyPropertyChanged implementation

        /// <summary>
        ///     <para>OnPropertyChanged</para>
        /// </summary>
        /// <seealso cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when property is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged implementation
    }
}
