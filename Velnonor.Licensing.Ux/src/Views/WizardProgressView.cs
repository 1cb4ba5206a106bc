using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Ux.ViewModels;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Views
{
  /// <summary>
  /// Interaction logic for WizardProgressView.xaml
  /// </summary>
  public partial class WizardProgressView
  {
    #region Ctor

    /// <summary>
    /// Opens centered on screen, like ProgressView.
    /// </summary>
    public WizardProgressView()
    {
      InitializeComponent();
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
    }
    #endregion

    #region EventHandler

    /// <summary>
    /// Same loaded sequence as ProgressView: the view model gets this window, the task reports
    /// through ReportProgress, and the window closes afterward only if the view model asked.
    /// </summary>
    private async void ProgressView_OnLoaded(object sender, RoutedEventArgs e)
    {
      ProgressViewModel viewModel = (ProgressViewModel)DataContext;

      if (viewModel == null) return;

      viewModel.View = this;

      await viewModel.TaskContext.ExecuteAction(new Progress<ProgressState>(viewModel.ReportProgress));

      if (viewModel.IsCloseRequested)
      {
        Close();
      }
    }

    private void OnClickCloseButton(object sender, RoutedEventArgs e)
    {
      // The task context must be a ProgressCancellableTaskContext<string[]>; the button signals
      // its cancellation source and closes the window without waiting for the task to stop.
      var vm = ((ProgressViewModel)DataContext);

      ((ProgressCancellableTaskContext<string[]>)vm.TaskContext).Cts.Cancel();

      Close();
    }

    private void OnWindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var grid = e.Source as Grid;

      // Only a press whose source is the grid named Header starts a window drag, so presses on
      // other elements keep their own behavior.
      if (grid != null && grid.Name == "Header")
      {
        DragMove();
      }
    }
    #endregion
  }
}
