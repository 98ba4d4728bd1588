/*
 * Shows one product's details in text fields and offers buttons that open a data sheet, technical
 * sheet or web page for it in the system browser, plus a back button. The link buttons read the
 * code from txtCode, so they depend on the product constructor having filled it; each handler
 * catches its own exceptions and shows them in an alert.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmProduct : ContentPage
    {
        /// <summary>
        /// Builds the XAML controls only, so every field stays empty and the link buttons have no
        /// product code to use.
        /// </summary>
        public frmProduct()
        {
            InitializeComponent();
        }

        public frmProduct(RenteVan.Model.PRODUCT product)
        {
            InitializeComponent();
            // If product is null, the first property read throws and the error is shown in an
            // alert instead of the page failing to open.
            try
            {
                this.txtCode.Text = product.CODE;
                this.txtPackSize.Text = product.PACK;
                this.txtQty.Text = product.QTY;
                this.txtPrice.Text = product.PRICE;
                this.txtName.Text = product.NAME;
                this.txtUsages.Text = product.USAGES;
                this.txtInformation.Text = product.INFO;
                this.txtPageNo.Text = product.PAGE;
                this.txtGroup.Text = product.Group_N;
                this.txtHSN.Text = product.HSN;
            }
            catch (Exception ex)
            {
                this.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnMSDS_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Uses only the text before the first hyphen, trimmed, as the file name: for a
                // code "AB12 - 5L" this requests "AB12.pdf".
                await Browser.OpenAsync(@"http://www.downloads.example/MSDS/" + this.txtCode.Text.Split('-').GetValue(0).ToString().Trim() + ".pdf", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnTD_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Same code-to-file-name rule as the data sheet button, under a different folder.
                await Browser.OpenAsync(@"http://www.downloads.example/TD/" + this.txtCode.Text.Split('-').GetValue(0).ToString().Trim() + ".pdf", BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnWEb_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Appends the same pre-hyphen code, with no file extension.
                await Browser.OpenAsync(@"http://www.labs.example/intl/en/products/xx/xx/xx-" + this.txtCode.Text.Split('-').GetValue(0).ToString().Trim(), BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            try
            {
               // Closes this page, which only works if it was shown as a modal page.
               await this.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "OK");
            }
        }
    }
}
