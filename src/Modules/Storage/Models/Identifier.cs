/*
 * Holds one entry's name, login and three passwords as strings that start empty. Every setter goes
 * through SetProperty, whose CallerMemberName parameter supplies the setter's property name.
 * SetProperty raises PropertyChanged only when the value actually changes, so bound views refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Arawn.Modules.Storage.Models
{
    public class Identifier : INotifyPropertyChanged
    {
        private string name = "", login = "", password1 = "", password2 = "", password3 = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get => name; set => SetProperty(ref name, value); }
        public string Login { get => login; set => SetProperty(ref login, value); }
        public string Password1 { get => password1; set => SetProperty(ref password1, value); }
        public string Password2 { get => password2; set => SetProperty(ref password2, value); }
        public string Password3 { get => password3; set => SetProperty(ref password3, value); }

        private void SetProperty(ref string field, string value, [CallerMemberName] string propertyName = null)
        {
            // String equality is by value, so assigning the same text again raises no event.
            if (field == value)
                return;

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
