using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmProduct : ContentPage
    {
        public frmProduct()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Labels are filled in order, so if one assignment throws, the ones after it stay empty.
        /// </summary>
        public frmProduct(RenteVan.Model.PRODUCT pRODUCT)
        {
            InitializeComponent();
            try
            {
                this.txtCode.Text = pRODUCT.CODE;
                this.txtPackSize.Text = pRODUCT.PACK;
                this.txtQty.Text = pRODUCT.QTY;
                this.txtPrice.Text = pRODUCT.PRICE;
                this.txtName.Text = pRODUCT.NAME;
                this.txtUsages.Text = pRODUCT.USAGES;
                this.txtInformation.Text = pRODUCT.INFO;
                this.txtPageNo.Text = pRODUCT.PAGE;
                this.txtGroup.Text = pRODUCT.Group_N;
                this.txtHSN.Text = pRODUCT.HSN;
            }
            catch (Exception ex)
            {
                // A constructor cannot await, so the alert is started without waiting for it.
                this.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void btnMSDS_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only the part of the code before the first hyphen names the file, so "1234-500"
                // opens ".../MSDS/1234.pdf". Split always returns at least one element, so an
                // empty code gives "/MSDS/.pdf".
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
                // This builds a web page address, so unlike the sheet buttons no ".pdf" is added.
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
               // This only works when the page was pushed modally; otherwise the error is shown.
               await this.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Error", ex.Message, "OK");
            }
        }
    }
}
