/*
 * Formats integer balances as grouped whole numbers with a USD suffix and passes any other value
 * through unchanged; ConvertBack throws, so it only works in one-way bindings.
 */
using System;
using System.Windows.Data;

namespace ClientLorraDex.ViewModels
{
    public class BalanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int balance)
            {
                // Formatting uses the current thread culture, not the culture argument; under
                // en-US, 1234567 becomes "1,234,567 USD".
                return $"{balance:N0} USD";
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
