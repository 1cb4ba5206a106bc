/*
 * Maps a scope text to one of three icons, chosen case-insensitively from "local", "remote" or
 * "hardlock". The constructor loads each bitmap once from a pack URI into its own field, and
 * Convert hands back those shared instances rather than creating new ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Velnonor.Licensing.Ux.Infrastructure.Converters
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

        void InitializeImageSources()
        {
            _imageSources = new List<ImageSource>();

            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(@"pack://application:,,,/Velnonor.Licensing.Ux;component/Resources/Computer.png");
            image.EndInit();
            _localIcon = image;

            image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(@"pack://application:,,,/Velnonor.Licensing.Ux;component/Resources/Network.png");
            image.EndInit();
            _remoteIcon = image;

            image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(@"pack://application:,,,/Velnonor.Licensing.Ux;component/Resources/HardLock.png");
            image.EndInit();
            _hardLockIcon = image;
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Lowercasing first means "Remote" or "REMOTE" both select the network icon; a null
            // value throws here because ToString is called on it.
            switch (value.ToString().ToLower())
            {
                case "local":
                    return _localIcon;
                case "remote":
                    return _remoteIcon;
                case "hardlock":
                    return _hardLockIcon;
                default:
                    // For any other text, Binding.DoNothing tells WPF to leave the target's
                    // current image unchanged instead of setting a value.
                    return Binding.DoNothing;
            }               
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty string is returned whatever the input, so an icon is never turned back into
            // a scope text.
            return String.Empty;
        }

        #endregion
    }
}
