/*
 * Picks an icon for a license scope text. The value's ToString result is lowercased and matched
 * against local, remote and hardlock, and each match returns a bitmap loaded once per instance
 * from the assembly's pack resources.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Velnonor.Licensing.UI.Infrastructure.Converters
{
    public class ScopeTextToIconConverter : IValueConverter
    {
        private List<ImageSource> _imageSources;
        private BitmapSource _localIcon;
        private BitmapSource _remoteIcon;
        private BitmapSource _hardLockIcon;

        public ScopeTextToIconConverter()
        {
            InitializeImageSources();
        }

        private void InitializeImageSources()
        {
            _imageSources = new List<ImageSource>();
            _localIcon = new BitmapImage(
                new Uri(@"pack://application:,,,/Velnonor.Licensing.UI;component/Resources/computer.png"));
            _remoteIcon = new BitmapImage(
                new Uri(@"pack://application:,,,/Velnonor.Licensing.UI;component/Resources/network.png"));
            _hardLockIcon = new BitmapImage(
                new Uri(@"pack://application:,,,/Velnonor.Licensing.UI;component/Resources/hardlock.png"));
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching ignores case: "Remote" and "REMOTE" both give the network icon. A null
            // value throws here, since ToString is called on it.
            switch (value.ToString().ToLower())
            {
                case "local":
                    return _localIcon;
                case "remote":
                    return _remoteIcon;
                case "hardlock":
                    return _hardLockIcon;
                default:
                    // Binding.DoNothing makes the binding keep the target's current value, so
                    // unrecognized text leaves whatever icon was shown before instead of clearing
                    // it.
                    return Binding.DoNothing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no reverse mapping; any write-back yields an empty string whatever the
            // input.
            return string.Empty;
        }
    }
}
