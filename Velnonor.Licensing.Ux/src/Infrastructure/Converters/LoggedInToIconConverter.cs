/*
 * Maps a bound Boolean to one of two 16x16 icons: a check mark for true and an empty image for
 * false. Both bitmaps are loaded once in the constructor from pack URIs into the assembly's
 * Resources folder, and every call to Convert returns those same two instances.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Velnonor.Licensing.Ux.Infrastructure.Converters
{
    public class LoggedInToIconConverter : IValueConverter
    {
        private BitmapSource _checkIcon;
        private BitmapSource _emptyIcon;

        public LoggedInToIconConverter()
        {
            InitializeImageSources();
        }

        void InitializeImageSources()
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(@"pack://application:,,,/Velnonor.Licensing.Ux;component/Resources/Check_2_16x16.png");
            image.EndInit();
            _checkIcon = image;

            image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(@"pack://application:,,,/Velnonor.Licensing.Ux;component/Resources/Empty_16x16.png");
            image.EndInit();
            _emptyIcon = image;
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a bool, so the source
            // property must supply a real Boolean.
            bool isLoggedIn = (bool)value;
            if (isLoggedIn)
                return _checkIcon;

            return _emptyIcon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return String.Empty;
        }

        #endregion
    }
}
