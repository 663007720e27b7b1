/*
 * Shows one identifier read-only, the categories that contain it, and its three passwords, each
 * masked until tapped. BackTypeEditor carries signals between this page, the editor and the list
 * page. OpenEditor makes the next appearance open IdentifierEditor at once. Deleted, set by the
 * editor, makes the viewer close itself when it reappears. The category list is rebuilt on every
 * appearance so that edits made in the editor show up.
 */
using Arawn.Modules.Cryptography;
using Arawn.Modules.Storage;
using Arawn.Modules.Storage.Models;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Arawn.Pages.Identifiers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentifierViewer : INotifyPropertyChanged
    {
        public Identifier Identifier { get; set; }
        public BackPageType BackTypeEditor { get;  set; } = BackPageType.None;

        public IdentifierViewer(Identifier iden)
        {
            Identifier = iden;
            BindingContext = Identifier;

            InitializeComponent();
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            // Each tap compares the label's text with the decrypted password. If they match, the
            // label is masked with "* * * * *". Otherwise the clear password is shown, as happens
            // on the first tap of a masked label.
            if (sender == Label_password1)
            {
                if(((Label)sender).Text.Equals(CryptographyHelper.Decrypt(Identifier.Password1, CryptographyHelper.PASSWORD)))
                    Label_password1.Text = "* * * * *";
                else
                    Label_password1.Text = CryptographyHelper.Decrypt(Identifier.Password1, CryptographyHelper.PASSWORD);
            }
            else if(sender == Label_password2)
            {
                if (((Label)sender).Text.Equals(CryptographyHelper.Decrypt(Identifier.Password2, CryptographyHelper.PASSWORD)))
                    Label_password2.Text = "* * * * *";
                else
                    Label_password2.Text = CryptographyHelper.Decrypt(Identifier.Password2, CryptographyHelper.PASSWORD);
            }
            else if(sender == Label_password3)
            {
                if (((Label)sender).Text.Equals(CryptographyHelper.Decrypt(Identifier.Password3, CryptographyHelper.PASSWORD)))
                    Label_password3.Text = "* * * * *";
                else
                    Label_password3.Text = CryptographyHelper.Decrypt(Identifier.Password3, CryptographyHelper.PASSWORD);
            }
        }

        private async void EditTapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new IdentifierEditor(this, Identifier), false);
        }

        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            //display all categories containing identifier
            ListviewCategories.ItemsSource = StorageHelper.CATEGORIES.Where(x => x.Identifiers.Contains(Identifier));

            if (BackTypeEditor == BackPageType.OpenEditor)
            {
                // Reset before opening the editor so that returning from it does not open it
                // again.
                BackTypeEditor = BackPageType.None;
                EditTapped(sender, e);
            }

            if (BackTypeEditor == BackPageType.Deleted)
                OnBackButtonPressed();
        }

        private void ListviewCategories_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection so the rows act as a plain list. The null check ignores the
            // event raised by that reset.
            if (((ListView)sender).SelectedItem != null)
                ((ListView)sender).SelectedItem = null;
        }
    }
}
