/*
 * WPF binding converter that turns a path or URI string into a BitmapImage, for one-way bindings
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Launcher.App.Converters
{
    public sealed class StringToImageSourceConverter : IValueConverter
    {
        public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, non-string or blank values give null, so the bound image shows nothing.
            if (value is not string path || string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            try
            {
                // RelativeOrAbsolute accepts both full paths and relative ones; a malformed URI or
                // a failed load also falls back to null.
                return new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
