using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.ViewModels
{
    /// <summary>
    /// ProgressViewModel
    /// </summary>
    public class ProgressViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _isDeterminate;
        private string _message;
        private int _percentage;
        private string _percentageText;
        private bool _supportMessageIsVisible;
        private BitmapSource _messageIcon;

        private BitmapSource _infoIcon;
        private BitmapSource _exceptionIcon;
        private string _exitButtonCaption;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressViewModel"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        public ProgressViewModel(string title)
        {
            // Icons must exist before ReportProgress runs, since it copies the cached fields into
            // MessageIcon.
            InitializeIcons();
            this.IsDeterminate = true;
            this.Title = title;
            this.VelnonorSupportCommand = new RelayCommand(OpenVelnonorSupport, CanOpenVelnonorSupport);
            this.ExitCommand = new RelayCommand(OnExit, CanExit);
            // The button starts as Cancel; ReportProgress switches it to Exit once a report
            // reaches 100 percent.
            this.ExitButtonCaption = Properties.Resources.General_Cancel;
        }

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        /// <value>The view.</value>
        public Window View { get; set; }

        #region Commands

        /// <summary>
        /// Determines whether this instance [can exit] the specified arg.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can exit] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Implemented as interface")]
        bool CanExit(object arg)
        {
            return true;
        }

        private bool CanOpenVelnonorSupport(object arg)
        {
            return true;
        }

        private void OpenVelnonorSupport(object obj)
        {
            var url = new Uri(
                "https://support.example/technical-support-hours");
            Process.Start(new ProcessStartInfo(url.ToString()) { UseShellExecute = true });
        }

        /// <summary>
        /// Called when [exit].
        /// </summary>
        /// <param name="obj">The obj.</param>
        void OnExit(object obj)
        {
            // Only closes the window; no cancellation is sent to TaskContext from here.
            CloseWindow(obj);
        }

        #endregion

        /// <summary>
        /// Initializes the icons which are used for the messges.
        /// </summary>
        private void InitializeIcons()
        {
            // These bitmaps are not frozen, so they stay bound to the thread that built the view
            // model and cannot be shown from another thread.
            this._infoIcon = GetIconSource(SystemIcons.Information);
            this._exceptionIcon = GetIconSource(SystemIcons.Error);
        }

        /// <summary>
        /// Gets the icon source from icon.
        /// </summary>
        /// <param name="icon">The icon.</param>
        /// <returns></returns>
        private BitmapSource GetIconSource(Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Gets a value indicating whether this instance is close requested.
        /// </summary>
        /// <value><c>true</c> if this instance is close requested; otherwise, <c>false</c>.</value>
        public bool IsCloseRequested { get; set; }
        /// <summary>
        /// Gets the support message is visible.
        /// </summary>
        /// <value>The support message is visible.</value>
        public bool SupportMessageIsVisible
        {
            get
            {
                return _supportMessageIsVisible;
            }
            set
            {
                _supportMessageIsVisible = value;
                OnPropertyChanged("SupportMessageIsVisible");
            }
        }

        /// <summary>
        /// Gets or sets the velnonor support command.
        /// </summary>
        /// <value>The velnonor support command.</value>
        public RelayCommand VelnonorSupportCommand
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the exit command where the action is invoked. <see cref="MessageType"/>
        /// </summary>
        /// <value>The exit command.</value>
        public RelayCommand ExitCommand
        {
            get; set;
        }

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
                _messageIcon = value;
                OnPropertyChanged("MessageIcon");
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Gets or sets the exit button caption.
        /// </summary>
        /// <value>The exit button caption.</value>
        public string ExitButtonCaption
        {
            get
            {
                return _exitButtonCaption;
            }
            set
            {
                _exitButtonCaption = value;
                OnPropertyChanged("ExitButtonCaption");
            }
        }

        /// <summary>
        /// Gets or sets the percentage.
        /// </summary>
        /// <value>The percentage.</value>
        public int Percentage
        {
            get
            {
                return _percentage;
            }
            set
            {
                _percentage = value;
                OnPropertyChanged("Percentage");
            }
        }

        /// <summary>
        /// Gets or sets the percentage text.
        /// </summary>
        /// <value>The percentage text.</value>
        public string PercentageText
        {
            get
            {
                return _percentageText;
            }
            set
            {
                _percentageText = value;
                OnPropertyChanged("PercentageText");
            }
        }

        /// <summary>
        /// Gets or sets the task context.
        /// </summary>
        /// <value>The task context.</value>
        public ITaskContext TaskContext { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is determinate.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is determinate; otherwise, <c>false</c>.
        /// </value>
        public bool IsDeterminate
        {
            get
            {
                return _isDeterminate;
            }

            set
            {
                _isDeterminate = value;
                OnPropertyChanged("IsDeterminate");
            }
        }

        /// <summary>
        /// Reports the progress.
        /// </summary>
        /// <param name="progressState">State of the progress.</param>
        public void ReportProgress(ProgressState progressState)
        {
            // A close report changes only the flag; message, percentage and icon keep the values
            // from the previous report.
            if (progressState.CloseWindow)
            {
                // Nothing here closes the view or raises a notification; whoever created this view
                // model has to read the flag.
                IsCloseRequested = true;
            }
            else
            {
                this.Message = progressState.Message;
                this.Percentage = progressState.Percentage;
                this.IsDeterminate = progressState.IsDeterminate;
                // Built from the stored Percentage, so 42 gives "42%"; values outside 0 to 100 are
                // shown unchanged.
                this.PercentageText = $"{Percentage}%";
                // Only exactly 100 turns the button into Exit; 99 or 101 leaves it as Cancel.
                this.ExitButtonCaption = progressState.Percentage == 100
                    ? Properties.Resources.General_Exit
                    : Properties.Resources.General_Cancel;

                // Every message type other than Info gets the error icon.
                if (progressState.MessageType == ProgressMessageType.Info)
                {
                    this.MessageIcon = this._infoIcon;
                }
                else
                {
                    this.MessageIcon = this._exceptionIcon;
                }

                this.SupportMessageIsVisible = progressState.SupportMessageIsVisible;
            }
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
