/*
 * WPF tile control matching TileButton, but it stores a question and an answer where TileButton
 * stores a title and description. Question, Answer, the command and the warning settings are
 * dependency properties for binding, while Icon and TextColor write directly to named elements
 * created by InitializeComponent. Clicks arrive through OnTileButtonQuestionClick and are
 * re-raised as ButtonClicked with the tile as sender. No other code in the class uses the
 * dependency property values.
 */
namespace Velnonor.Licensing.UI.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class TileButtonQuestion : UserControl
    {
        /// <summary>
        /// Identifies the <see cref="ClickButton"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ClickButtonProperty =
        DependencyProperty.Register(nameof(ClickButton), typeof(ICommand), typeof(TileButtonQuestion), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Warning"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WarningProperty =
            DependencyProperty.Register(nameof(Warning), typeof(bool), typeof(TileButtonQuestion), new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="WarningText"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WarningTextProperty =
            DependencyProperty.Register(nameof(WarningText), typeof(string), typeof(TileButtonQuestion), new UIPropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="WarningBackground"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WarningBackgroundProperty =
            DependencyProperty.Register(nameof(WarningBackground), typeof(Color), typeof(TileButtonQuestion), new UIPropertyMetadata(default(Color)));

        /// <summary>
        /// Identifies the <see cref="WarningForeground"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty WarningForegroundProperty =
            DependencyProperty.Register(nameof(WarningForeground), typeof(Brush), typeof(TileButtonQuestion), new UIPropertyMetadata(null));

        /// <summary>
        ///  Identifies the <see cref="Answer"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty AnswerProperty =
            DependencyProperty.Register(nameof(Answer), typeof(string), typeof(TileButtonQuestion), new UIPropertyMetadata(null));

        /// <summary>
        ///  Identifies the <see cref="Question"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty QuestionProperty =
            DependencyProperty.Register(nameof(Question), typeof(string), typeof(TileButtonQuestion), new UIPropertyMetadata(null));

        /// <summary>
        /// Raised only from OnTileButtonQuestionClick, with this control as sender and the routed
        /// click arguments passed through as EventArgs.
        /// </summary>
        public event EventHandler ButtonClicked;

        public TileButtonQuestion()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A CLR wrapper over the TileIcon image's Source, not a dependency property, so styles and
        /// bindings cannot set it.
        /// </summary>
        public ImageSource Icon
        {
            get { return this.TileIcon.Source; }
            set { this.TileIcon.Source = value; }
        }

        /// <summary>
        /// The command is only stored here; this class neither executes it nor checks CanExecute.
        /// </summary>
        public ICommand ClickButton
        {
            get { return (ICommand)this.GetValue(ClickButtonProperty); }
            set { this.SetValue(ClickButtonProperty, value); }
        }

        public bool Warning
        {
            // The bool cast holds because the registration default is false, never null.
            get { return (bool)this.GetValue(WarningProperty); }
            set { this.SetValue(WarningProperty, value); }
        }

        public string WarningText
        {
            get { return (string)this.GetValue(WarningTextProperty); }
            set { this.SetValue(WarningTextProperty, value); }
        }

        /// <summary>
        /// A Color whose default has alpha 0, so the background is transparent until set, unlike
        /// the Brush-typed WarningForeground, which defaults to null.
        /// </summary>
        public Color WarningBackground
        {
            get { return (Color)this.GetValue(WarningBackgroundProperty); }
            set { this.SetValue(WarningBackgroundProperty, value); }
        }

        /// <summary>
        /// Writes one brush to both TileAnswer and TileQuestion but reads back only TileAnswer's,
        /// so a foreground changed directly on TileQuestion is not reported. As a CLR property it
        /// cannot be bound or styled.
        /// </summary>
        public Brush TextColor
        {
            get { return this.TileAnswer.Foreground; }
            set
            {
                this.TileAnswer.Foreground = value;
                this.TileQuestion.Foreground = value;
            }
        }

        public Brush WarningForeground
        {
            get { return (Brush)this.GetValue(WarningForegroundProperty); }
            set { this.SetValue(WarningForegroundProperty, value); }
        }

        public string Question
        {
            get { return (string)this.GetValue(QuestionProperty); }
            set { this.SetValue(QuestionProperty, value); }
        }

        public string Answer
        {
            get { return (string)this.GetValue(AnswerProperty); }
            set { this.SetValue(AnswerProperty, value); }
        }

        /// <summary>
        /// With no ButtonClicked subscribers the null-conditional call does nothing.
        /// </summary>
        private void OnTileButtonQuestionClick(object sender, RoutedEventArgs e) => ButtonClicked?.Invoke(this, e);
    }
}
