/*
 * Code-behind for a PromptDialog subclass whose constructor loads its XAML-defined layout and adds
 * no logic of its own.
 */
using VELNONOR.Presentation.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for KeyTransferPromptDialogControl.xaml
/// </summary>
public partial class KeyTransferPromptDialogControl : PromptDialog
{
    public KeyTransferPromptDialogControl()
    {
        this.InitializeComponent();
    }
    
}
