/*
 * Declares opening a window of a given type with a view model type, optionally as a dialog, then
 * finding or closing it by the returned Guid.
 */
using System;
using System.Windows;
using Velnonor.Licensing.UI.ViewModels;

namespace Velnonor.Licensing.UI.Helpers;

public interface IWindowManager
{
    Guid StartNewWindow<WindowType, DataContext>(Guid clientId, Action<WindowType> initializer = null, bool showAsDialog = false)
        where WindowType : Window, new()
        where DataContext : BaseViewModel;

    Window GetWindow(Guid id);
    void CloseWindow(Guid id);
}
