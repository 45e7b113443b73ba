/*
 * Enables cloud management from two bound booleans, but only while activation is possible and
 * cloud is not yet active.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace KeyDepot.Converters
{
    class CloudManageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values are cast directly, so each binding must deliver a bool; only the pair
            // (true, false) yields true.
            var canActivateCloud = (bool) values[0];
            var isCloudActive = (bool) values[1];

            if (canActivateCloud && !isCloudActive)
            {
                return true;
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
