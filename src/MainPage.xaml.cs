/*
 * Shows a searchable product price list stored in a local SQLite table and reloads that table from
 * a remote service when the service reports a different version. Each time the page appears,
 * CheckUpdate compares the stored version with the online one. If they differ and the user agrees,
 * it swaps the main panel for the update panel, whose button runs btnUpdate_Clicked to replace
 * every PRODUCT row and the VERSION row. The search button and the entry's Completed event both
 * run FillData, which refills the shared O_Product collection bound to the list. Selecting a row
 * opens an action sheet of links and pages keyed on that product's code.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http.Headers;
using eTracker.Database;
using RenteVan.Classes;
using RenteVan.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RenteVan
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Bound as the list's ItemsSource once in the constructor; searches clear and refill this
        /// same instance rather than replacing it, so the binding stays live.
        /// </summary>
        ObservableCollection<PRODUCT> O_Product = new ObservableCollection<PRODUCT>();
        /// <summary>
        /// Set only when the user accepts an update in CheckUpdate; nothing in this class reads it.
        /// </summary>
        public string _letest_version = "";
        public MainPage()
        {
            InitializeComponent();
            // The title shows the current year and the last two digits of the next one, e.g. in
            // 2024 it reads "(2024-25)".
            lblTitle.Text = " ValmeVan Price List (" + DateTime.Now.Year.ToString() + "-" + DateTime.Now.AddYears(1).Year.ToString().Substring(2, 2) + ")";
            lsData.ItemsSource = O_Product;
            // The default choices are set by index; FillData compares against the item text, so
            // the picker items decide which search these indexes select.
            ddValue.SelectedIndex = 0;
            ddOperation.SelectedIndex = 2;

        }
        protected override void OnAppearing()
        {
            // CheckUpdate is async void, so OnAppearing goes on without waiting for it, and the
            // check repeats every time the page appears.
            CheckUpdate();
            base.OnAppearing();
            // Clearing the selection lets the same product be picked again after returning from a
            // modal page, since ItemSelected fires only when the selection changes.
            lsData.SelectedItem = null;
        }
        #region functions

        public async void CheckUpdate()
        {
            try
            {
                // Without internet access no check is made, though the finally block still resets
                // the placeholder.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    txtSerach.Placeholder = "Checking Version Online..";
                    // FirstOrDefault returns null on an empty VERSION table, so reading VER then
                    // throws and the error alert is shown.
                    string str_Local_version = eTracker.Database.dbConstants.SqliteCon.Table<VERSION>().FirstOrDefault().VER;
                    VersionResponse _Response = await clsAPI.GetLetestVesrion();

                    // A status of 0 ends the check without any message.
                    if (_Response.status == 0) { return; }
                    string strLetestVersion = _Response.VERSION;


                    if (!string.IsNullOrEmpty(strLetestVersion.Trim()))
                    {
                        lblOldVersion.Text = str_Local_version;
                        lblNewVersion.Text = strLetestVersion;

                        // This is a plain string inequality, so any difference, including an older
                        // online value, is offered as an update.
                        if (str_Local_version != strLetestVersion)
                        {
                            if (await DisplayAlert("Update Found !", "Latest Product Information available, Do you want to Download ? ", "Yes", "No"))
                            {
                                _letest_version = strLetestVersion;
                                // From here the update panel's button carries on the flow in
                                // btnUpdate_Clicked.
                                pnlMain.IsVisible = false;
                                pnlUpdate.IsVisible = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Message", "Failed to Check Update Error Message :" + ex.Message, "OK");
            }
            finally
            {
                txtSerach.Placeholder = "Search text";
            }
        }
        public async void FillData()
        {
            // The button is hidden while a search runs; the finally block shows it again after
            // success, an error or an early exit.
            btnSerach.IsVisible = false;
            try
            {
                // Text under three characters after trimming runs no query and leaves the previous
                // results and message unchanged.
                if (txtSerach.Text.Trim().Length >= 3)
                {
                    if (ddValue.SelectedItem != null && ddOperation.SelectedItem != null)
                    {
                        // "Code" searches the CODE column and "Description" the NAME column; any
                        // other choice does nothing.
                        if (ddValue.SelectedItem.ToString() == "Code")
                        {
                            switch (ddOperation.SelectedItem.ToString())
                            {
                                case "Equal":
                                    O_Product.Clear();
                                    // Both sides are upper-cased, so "ab-1" matches "AB-1". The
                                    // query uses the untrimmed text, so spaces that passed the
                                    // length check still count. Equal has no row limit.
                                    dbConstants.SqliteCon.Table<PRODUCT>().Where(x => x.CODE.ToUpper() == txtSerach.Text.ToUpper()).ToList().ForEach(O_Product.Add);
                                    break;
                                case "Contains":
                                    O_Product.Clear();
                                    // Contains is capped at the first 500 matching rows.
                                    dbConstants.SqliteCon.Table<PRODUCT>().Where(x => x.CODE.ToUpper().Contains(txtSerach.Text.ToUpper())).Take(500).ToList().ForEach(O_Product.Add);
                                    break;
                                case "Start With":
                                    O_Product.Clear();
                                    // The prefix test runs in memory on at most 500 rows from the
                                    // Contains query. A code that starts with the text but falls
                                    // outside those 500 rows is not shown.
                                    dbConstants.SqliteCon.Table<PRODUCT>().Where(x => x.CODE.ToUpper().Contains(txtSerach.Text.ToUpper())).Take(500).ToList().Where(X => X.CODE.ToUpper().StartsWith(txtSerach.Text.ToUpper())).ToList().ForEach(O_Product.Add);
                                    break;
                                default:
                                    break;
                            }
                            // With an operation not listed above, the list is not cleared, so this
                            // count reports the previous results.
                            lblMessage.Text = "Total " + O_Product.Count.ToString() + " Product Found";
                        }
                        else if (ddValue.SelectedItem.ToString() == "Description")
                        {
                            switch (ddOperation.SelectedItem.ToString())
                            {
                                case "Equal":
                                    O_Product.Clear();
                                    dbConstants.SqliteCon.Table<PRODUCT>().Where(x => x.NAME.ToUpper() == txtSerach.Text.ToUpper()).ToList().ForEach(O_Product.Add);
                                    break;
                                case "Contains":
                                    O_Product.Clear();
                                    dbConstants.SqliteCon.Table<PRODUCT>().Where(x => x.NAME.ToUpper().Contains(txtSerach.Text.ToUpper())).Take(500).ToList().ForEach(O_Product.Add);
                                    break;
                                case "Start With":
                                    O_Product.Clear();
                                    // Same in-memory prefix filter as the Code branch, bounded by
                                    // the same 500 rows from the Contains query.
                                    dbConstants.SqliteCon.Table<PRODUCT>().Where(x => x.NAME.ToUpper().Contains(txtSerach.Text.ToUpper())).Take(500).ToList().Where(X => X.NAME.ToUpper().StartsWith(txtSerach.Text.ToUpper())).ToList().ForEach(O_Product.Add);
                                    break;
                                default:
                                    break;
                            }
                            lblMessage.Text = "Total " + O_Product.Count.ToString() + " Product Found";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any query error is shown, and the finally block still restores the search
                // button.
                await DisplayAlert("Error Message", ex.Message, "OK");
            }
            finally
            {
                btnSerach.IsVisible = true;
            }
        }
        public async void FILL_FAV_DATA()
        {
            try
            {
            }
            finally
            {
                // The only effect of this method is to make the search button visible.
                btnSerach.IsVisible = true;
            }
        }
        #endregion
        #region Events

        private async void btnUpdate_Clicked(object sender, EventArgs e)
        {
            // The loading overlay stays up for the whole download and is hidden in the finally
            // block on every outcome.
            clsCommon.ShowLoading("Product Downloading Started! its take usually  3-4 Minuites, depends upon your network!");
            System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            try
            {
                stopWatch.Start();
                Product_Response _Response = await clsAPI.Get_AllProduct();

                if (_Response.status == 1)
                {
                    // The table is emptied and then refilled from the downloaded list, so the
                    // local products always mirror the last successful download.
                    dbConstants.SqliteCon.DeleteAll<PRODUCT>();
                    dbConstants.SqliteCon.InsertAll(_Response.products);

                    stopWatch.Stop();
                    TimeSpan ts = stopWatch.Elapsed;
                    // Formats the elapsed time from its hour, minute and second parts, e.g. 3
                    // minutes 7 seconds gives "00:03:07".
                    string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);

                    await DisplayAlert("Success", _Response.products.Count.ToString() + " Products Saved Successfully ! Time to Download Products " + elapsedTime, "OK");

                    // The main panel returns only after the success alert is dismissed.
                    pnlMain.IsVisible = true;
                    pnlUpdate.IsVisible = false;

                    // The version is saved after the products; the existing row is reused, all
                    // rows are deleted, and this one is inserted, leaving a single VERSION row.
                    VERSION _tblVersion = dbConstants.SqliteCon.Table<VERSION>().FirstOrDefault();
                    _tblVersion.VER = _Response.Version;
                    dbConstants.SqliteCon.DeleteAll<VERSION>();
                    dbConstants.SqliteCon.Insert(_tblVersion);
                    txtSerach.Focus();
                }
                else
                {
                    // Any status other than 1 leaves the products, the version and the visible
                    // panels as they were.
                    await DisplayAlert("Something Goes Wrong !", "Unable to Update Letest Product Information", "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Message", "Failed to Check Update Error Message :" + ex.Message, "OK");

            }
            finally
            {
                clsCommon.HideLoading();
            }
        }
        private void Progress_HttpSendProgress(object sender, System.Net.Http.Handlers.HttpProgressEventArgs e)
        {

        }
        private void ProcessMsgHander_HttpReceiveProgress(object sender, System.Net.Http.Handlers.HttpProgressEventArgs e)
        {
        }
        private void btnClose_Clicked(object sender, EventArgs e)
        {
            System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
        }
        private async void lsData_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (lsData.SelectedItem != null)
                {
                    PRODUCT _product = (PRODUCT)lsData.SelectedItem;

                    // The returned string is the label of the tapped option; dismissing the sheet
                    // gives an unlisted value that falls to default.
                    string action = await DisplayActionSheet(_product.CODE_NAME + System.Environment.NewLine + " Page No: " + _product.PAGE, "Cancel", "More Info", new string[] { "TD", "MSDS","On Web", "Support"});
                    switch (action)
                    {
                        case "TD":
                            // The links use the part of the code before the first hyphen, e.g.
                            // "ABC-12" becomes "ABC"; a code without a hyphen is used whole.
                            await Browser.OpenAsync("http://www.labs.example/TD/" + _product.CODE.Split('-').GetValue(0).ToString().Trim() + ".pdf", BrowserLaunchMode.SystemPreferred);
                            break;
                        case "MSDS":
                            await Browser.OpenAsync("http://downloads.example/MSDS/" + _product.CODE.Split('-').GetValue(0).ToString().Trim()  + ".pdf", BrowserLaunchMode.SystemPreferred);
                            break;
                        case "On Web":
                            await Browser.OpenAsync("http://www.labs.example/intl/en/products/xx/xx/xx-" + _product.CODE.Split('-').GetValue(0).ToString().Trim(), BrowserLaunchMode.SystemPreferred);
                            break;

                        case "More Info":
                            // More Info passes the whole product to the modal page, while Support
                            // passes only the full code.
                            await Navigation.PushModalAsync(new frmProduct(_product));
                            break;
                        case "Support":
                            await Navigation.PushModalAsync(new View.frmSupport(_product.CODE));
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from opening the browser or from navigation are shown here instead of
                // being thrown from the async void handler.
                await DisplayAlert("Error", ex.Message, "Clear");
            }
        }
        private void btnSerach_Clicked(object sender, EventArgs e)
        {
            // FillData is async void, so this handler returns before the search finishes; the
            // completed event below takes the same path.
            FillData();
        }
        private void txtSerach_Completed(object sender, EventArgs e)
        {
            FillData();
        }
        #endregion
    }
}
