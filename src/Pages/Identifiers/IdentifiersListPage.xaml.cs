/*
 * Lists all stored identifiers and opens the tapped one in an IdentifierViewer. LoadDatas must be
 * called, as MainPage does, before the list shows anything.
 */
using Arawn.Modules.Storage;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Arawn.Pages.Identifiers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentifiersListPage
    {
        public IdentifiersListPage()
        {
            InitializeComponent();
        }

        public void LoadDatas() => IdentifiersListView.ItemsSource = StorageHelper.IDENTIFIERS;

        private async void TextCell_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new IdentifierViewer((Modules.Storage.Models.Identifier)IdentifiersListView.SelectedItem), false);
            // Cleared after the push so the same row can be tapped again.
            IdentifiersListView.SelectedItem = null;
        }

        private async void Add_Clicked(object sender, EventArgs e)
        {
            Modules.Storage.Models.Identifier newIden = new Modules.Storage.Models.Identifier();
            StorageHelper.IDENTIFIERS.Add(newIden);
            //if deleted later, this identifier will be removed, from storage helper at least.
            StorageHelper.SaveDatas();
            IdentifierViewer idenviewer = new IdentifierViewer(newIden);
            // OpenEditor makes the viewer open the editor as soon as it appears, so a new
            // identifier goes straight to editing.
            idenviewer.BackTypeEditor = BackPageType.OpenEditor;
            await Navigation.PushModalAsync(idenviewer, false);
        }
    }
}
