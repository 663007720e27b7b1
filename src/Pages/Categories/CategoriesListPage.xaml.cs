/*
 * Shows the shared CATEGORIES in the list and adds a category named from the entry.
 */
using Arawn.Modules.Storage;
using Arawn.Modules.Storage.Models;
using System;
using Xamarin.Forms.Xaml;

namespace Arawn.Pages.Categories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesListPage
    {
        public CategoriesListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigns the collection itself, so later additions appear; LoadDatas in StorageHelper
        /// replaces it, so call again after that.
        /// </summary>
        public void LoadDatas() => CategoriesListView.ItemsSource = StorageHelper.CATEGORIES;

        private void Add_Clicked(object sender, EventArgs e)
        {
            // An empty or null name adds nothing.
            if (string.IsNullOrEmpty(EntryName.Text))
                return;

            StorageHelper.CATEGORIES.Add(new Category { Name = EntryName.Text });
            StorageHelper.SaveDatas();
            EntryName.Text = "";
        }
    }
}
