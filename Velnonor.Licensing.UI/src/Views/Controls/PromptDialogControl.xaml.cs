/*
 * PromptDialog subclass whose constructor only loads the layout declared in its XAML.
 */
using VELNONOR.Presentation.Controls;

namespace Velnonor.Licensing.UI.Views.Controls
{
    public partial class PromptDialogControl : PromptDialog
    {
        public PromptDialogControl()
        {
            this.InitializeComponent();
        }
    }
}
