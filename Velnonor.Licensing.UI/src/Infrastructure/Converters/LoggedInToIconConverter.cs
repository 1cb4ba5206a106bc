/*
 * Turns a bool into one of two 16x16 icons loaded from the assembly's pack resources: a check
 * image for true and an empty image for false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Velnonor.Licensing.UI.Infrastructure.Converters
{
    public class LoggedInToIconConverter : IValueConverter
    {
        private BitmapSource _checkIcon;
        private BitmapSource _emptyIcon;

        /// <summary>
        /// The icons are built once for each converter instance, so every Convert call on it
        /// returns the same two bitmap objects.
        /// </summary>
        public LoggedInToIconConverter()
        {
            InitializeImageSources();
        }

        private void InitializeImageSources()
        {
            _checkIcon = new BitmapImage(
                new Uri(@"pack://application:,,,/Velnonor.Licensing.UI;component/Resources/check_2_16x16.png"));
            _emptyIcon = new BitmapImage(
                new Uri(@"pack://application:,,,/Velnonor.Licensing.UI;component/Resources/empty_16x16.png"));
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing to bool throws on a null value (NullReferenceException) or on a value that
            // is not a bool (InvalidCastException).
            if ((bool) value)
            {
                return _checkIcon;
            }

            return _emptyIcon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
