/*
 * Edits one identifier, bound as the page's BindingContext, and its membership in categories
 * through a list of switch cells. The constructor publishes the identifier in the static
 * CURRENTIDENTIFIER before the category list is filled, so IdentifierToSwitchCellValue can set
 * each switch from it. Deleting removes the identifier from IDENTIFIERS and from every category,
 * then saves. It also marks the owning IdentifierViewer as Deleted so that the viewer closes as
 * well.
 */
using Arawn.Modules.Cryptography;
using Arawn.Modules.Storage;
using Arawn.Modules.Storage.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Arawn.Pages.Identifiers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentifierEditor
    {
        public IdentifierViewer IdenViewer { get;  set; }
        public Identifier Identifier { get;  set; }

        /// <summary>
        /// Shared with IdentifierToSwitchCellValue, which has no other way to know which identifier
        /// the switches describe. It holds the identifier of the most recently constructed editor.
        /// </summary>
        public static Identifier CURRENTIDENTIFIER = null;

        public IdentifierEditor(IdentifierViewer idenviewer, Identifier iden)
        {
            CURRENTIDENTIFIER = iden;

            IdenViewer = idenviewer;
            Identifier = iden;
            BindingContext = Identifier;

            InitializeComponent();

            ListviewCategories.ItemsSource = StorageHelper.CATEGORIES;
        }

        protected override bool OnBackButtonPressed()
        {
            StorageHelper.SaveDatas();
            return base.OnBackButtonPressed();
        }

        private async void Delete_Tapped(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Confirmation", "Voulez-vous vraiment supprimer cet identifiant ?", "Oui", "Non");
            if (answer)
            {
                //remove identifier from all others datas
                StorageHelper.IDENTIFIERS.Remove(Identifier);
                foreach (var category in StorageHelper.CATEGORIES)
                    category.Identifiers.Remove(Identifier);
                StorageHelper.SaveDatas();

                IdenViewer.BackTypeEditor = BackPageType.Deleted;
                // Leaving goes through OnBackButtonPressed, which saves a second time before the
                // base handling.
                OnBackButtonPressed();
            }
        }

        private void ListviewCategories_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (((ListView)sender).SelectedItem != null)
                ((ListView)sender).SelectedItem = null;
        }

        private void SwitchCell_OnChanged(object sender, ToggledEventArgs e)
        {
            //get the binding category
            Category category = (Category)((SwitchCell)sender).BindingContext;
            //if the switch is off and category contains identifier, remove it, and inversly
            if (!((SwitchCell)sender).On && category.Identifiers.Contains(Identifier))
                category.Identifiers.Remove(Identifier);
            else if ((((SwitchCell)sender).On && !category.Identifiers.Contains(Identifier)))
                category.Identifiers.Add(Identifier);
        }
    }
}
