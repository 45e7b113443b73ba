/*
 * Decrypts bound text for display and encrypts edited text on the way back with SimpleAes, using
 * the converter parameter as the password.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using AbSettings;
using KeyDepot.Utils;

namespace KeyDepot.Converters
{
    class EncryptionConverter : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var sourceText = value as String;
                var password = parameter as String;

                // A null or empty text or password yields an empty string rather than the original
                // value.
                if (!string.IsNullOrEmpty(sourceText) && !string.IsNullOrEmpty(password))
                {
                    return SimpleAes.AesDecryption(sourceText, password);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the input passes through unchanged, so text
                // that cannot be decrypted shows as stored.
                G.log("EncryptionConverter can´t decrypt" + ex.GetBaseException());
                return value as string;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var sourceText = value as String;
                var password = parameter as String;

                if (!string.IsNullOrEmpty(sourceText) && !string.IsNullOrEmpty(password))
                {
                    return SimpleAes.AesEncryption(sourceText, password);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                G.log("EncryptionConverter can´t encrypt" + ex.GetBaseException());
                // Unlike Convert, this returns the value object itself rather than its string
                // cast.
                return value;
            }
        }
    }
}
