/*
 * Pairs a view model with a new control of the given type whose DataContext is that same object;
 * Create is the only way to set both.
 */
using System.Windows.Controls;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class Page
    {
        public object DataContext { get; private set; }
        public UserControl Content { get; private set; }

        public static Page Create<Control>(object dataContext) where Control : UserControl, new()
        {
            return new Page()
            {
                DataContext = dataContext,
                Content = new Control() { DataContext = dataContext }
            };
        }
    }
}
