/*
 * Runs each time the tabbed main page appears. It loads the theme only the first time and asks for
 * the password while access is not granted. Otherwise, when BackPage is Login, it reloads stored
 * data and refreshes both list pages.
 */
using Arawn.Modules.Cryptography;
using Arawn.Modules.Storage;
using Arawn.Pages.Categories;
using Arawn.Pages.Identifiers;
using System;
using Xamarin.Forms.Xaml;

namespace Arawn
{
    public partial class MainPage
    {
        public bool ThemeLoaded { get;  set; } = false;
        public BackPageType BackPage { get;  set; } = BackPageType.Login;


        public bool IsAccessGranted { get; set; } = !CryptographyHelper.UserNeedPassword();

        public MainPage() => InitializeComponent();

        private void TabbedPage_Appearing(object sender, EventArgs e)
        {
            if (!ThemeLoaded)
            {
                StorageHelper.LoadTheme();
                ThemeLoaded = true;
            }

            // Both flags are set outside this handler. IsAccessGranted starts true only when
            // CryptographyHelper.UserNeedPassword() returns false.
            if (!IsAccessGranted)
                CryptographyHelper.DisplayAskPassword(this, AskPasswordPageType.Login);
            else
                if (BackPage == BackPageType.Login)
            {
                //reloads datas in case this was changed in AskPasswordPage
                StorageHelper.LoadDatas();
                CategoriesListPage.LoadDatas();
                IdentifiersListPage.LoadDatas();
            }
        }
    }
}
