/*
 * Turns a category's switch on when its identifier collection contains
 * IdentifierEditor.CURRENTIDENTIFIER. ConvertBack returns null, so toggles reach the model only
 * through SwitchCell_OnChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;
using System.Linq;
using Arawn.Modules.Storage.Models;

namespace Arawn.Pages.Identifiers
{
    public class IdentifierToSwitchCellValue : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => ((ObservableCollection<Identifier>)value).Contains(IdentifierEditor.CURRENTIDENTIFIER);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
