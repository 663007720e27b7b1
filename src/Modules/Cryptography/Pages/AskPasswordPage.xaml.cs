/*
 * Collects a digit PIN one button at a time into the labels of SPLabels, showing only the newest
 * digit while each real value sits in that label's Resources["Text"]. When every label is filled,
 * the PIN is encrypted with itself and, for a login prompt, checked against the category file.
 * Success marks the owning MainPage as granted and stores the checked value in
 * CryptographyHelper.PASSWORD. Closing a login prompt without access being granted exits the app.
 */
using Arawn.Extensions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Arawn.Modules.Cryptography.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AskPasswordPage : ContentPage
    {
        public Page OwnerPage
        {
            get;
            set;
        }

        public AskPasswordPageType AskType
        {
            get;
            set;
        }

        public AskPasswordPage(Page ownerPage, AskPasswordPageType askType)
        {
            OwnerPage = ownerPage;
            AskType = askType;

            InitializeComponent();
        }

        private void CheckPassword(string password)
        {
            // Only Login prompts act, and OwnerPage must then be a MainPage or the cast throws.
            if (AskType == AskPasswordPageType.Login)
            {
                if (CryptographyHelper.CheckPassword(password))
                {
                    ((MainPage)OwnerPage).IsAccessGranted = true;
                    CryptographyHelper.PASSWORD = password;
                    SendBackButtonPressed();
                }
                else
                {
                    // ClearClicked blanks LabelError, so the error text has to be set after it.
                    ClearClicked(null, null);
                    LabelError.Text = "Mot de passe erroné.";
                }
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            Label firstLabelNotDefine = (Label)SPLabels.Children.OfType<Frame>().FirstOrDefault(x => string.IsNullOrEmpty(((Label)x.Content).Text))?.Content;

            if (firstLabelNotDefine != null)
            {
                // The first filled label not yet masked holds the previous digit, and it becomes
                // "x". For presses 1 then 2, the first press shows "1" and the second shows "x"
                // followed by "2".
                Label prevLabelShown = (Label)SPLabels.Children.OfType<Frame>().FirstOrDefault(x => !string.IsNullOrEmpty(((Label)x.Content).Text) && !((Label)x.Content).Text.Equals("x"))?.Content;

                if (prevLabelShown != null)
                {
                    prevLabelShown.Text = "x";
                }

                firstLabelNotDefine.Text = ((Button)sender).Text;
                firstLabelNotDefine.Resources["Text"] = ((Button)sender).Text;

                if (!SPLabels.Children.OfType<Frame>().Any(x => string.IsNullOrEmpty(((Label)x.Content).Text)))
                {
                    string str_password  = string.Join("", SPLabels.Children.OfType<Frame>().Select(x => ((Label)x.Content).Resources["Text"]));

                    // The PIN serves as both text and password, so the value checked and stored is
                    // its deterministic encrypted form rather than the digits.
                    CheckPassword(CryptographyHelper.Encrypt(str_password, str_password));
                }
                else
                    LabelError.Text = "";
            }
        }

        private void ClearClicked(object sender, EventArgs e)
        {
            foreach (Label label in SPLabels.Children.OfType<Frame>().Where(x => !string.IsNullOrEmpty(((Label)x.Content).Text)).Select(x => x.Content))
            {
                label.Text = "";
                label.Resources["Text"] = "";
            }

            LabelError.Text = "";
        }

        private void DeleteOneClicked(object sender, EventArgs e)
        {
            // Removes only the last filled digit, while earlier ones stay masked and keep their
            // stored values.
            Label LabelToClear = (Label)SPLabels.Children.OfType<Frame>().LastOrDefault(x => !string.IsNullOrEmpty(((Label)x.Content).Text))?.Content;

            if (LabelToClear != null)
            {
                LabelToClear.Text = "";
                LabelToClear.Resources["Text"] = "";

                LabelError.Text = "";
            }
        }

        private void ContentPage_Disappearing(object sender, EventArgs e)
        {
            if (AskType == AskPasswordPageType.Login && !((MainPage)OwnerPage).IsAccessGranted)
                System.Environment.Exit(0);
        }
    }
}
