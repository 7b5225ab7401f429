/*
 * Two one-way WPF display converters: each turns a sentinel value (DateTime.MinValue or -1) into
 * an empty string and passes any value it cannot handle through unchanged; ConvertBack always
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using AutoMate.Resources.Plugins.Ftp;

namespace AutoMate.Plugins.Ftp.UI.Converter
{
    /// <summary>
    /// Converts a DateTime to a Date Time string so WPF can display it
    /// </summary>
    [ValueConversion( typeof(DateTime), typeof(String) )]
    class DateTimeConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Parses the value's text, so a parse failure or a null value lands in the catch
                // and is returned as given; a date after MinValue comes back as a DateTime.
                DateTime date = DateTime.Parse(value.ToString());
                if (date > DateTime.MinValue)
                {
                    return date;
                }

                return String.Empty;
            }
            catch
            {
                return value;
            }
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converts a Long to a Long string so WPF can display it
    /// </summary>
    [ValueConversion(typeof(Int64), typeof(string))]
    class LongConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The unboxing cast succeeds only for a boxed Int64; an Int32 or a string throws
                // and is returned unchanged, while -1 shows as blank.
                Int64 number = (Int64)value;
                if (number == -1)
                {
                    return string.Empty;
                }

                return number;
            }
            catch
            {
                return value;
            }
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
