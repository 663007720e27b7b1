/*
 * Lets password fields bind to encrypted storage. Convert decrypts the stored value with
 * CryptographyHelper.PASSWORD for display, and ConvertBack encrypts edited text with the same key
 * before it reaches the model.
 */
using Arawn.Modules.Cryptography;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Arawn.Pages.Identifiers
{
    public class PasswordToClearTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => CryptographyHelper.Decrypt(value.ToString(), CryptographyHelper.PASSWORD);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => CryptographyHelper.Encrypt(value.ToString(), CryptographyHelper.PASSWORD);
    }
}
