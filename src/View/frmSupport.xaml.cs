/*
 * A support page collects a query from the user, checks the required fields in a fixed order and
 * submits them as a ticket through clsAPI.CreteTicket, then reports the result in an alert. The
 * constructor that takes a code shows that code in the title and keeps it in strCode_. strCode_ is
 * later sent as the ticket's product_code_no custom field. The create handler shows a loading
 * indicator before validating and hides it in its finally block, so every early return and every
 * failure also dismisses it. The close button pops the modal page.
 */
using RenteVan.Classes;
using RenteVan.Model;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RenteVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmSupport : ContentPage
    {
        /// <summary>
        /// Holds the code passed to the second constructor. It stays empty when the page is built
        /// with the parameterless constructor, so the ticket then carries an empty product_code_no.
        /// </summary>
        string strCode_ = string.Empty;
        public frmSupport()
        {
            InitializeComponent();
        }

        
        /// <summary>
        /// Builds the page for a given code. The code appears in the title label and is kept for
        /// the ticket's custom fields.
        /// </summary>
        public frmSupport( string strCode)
        {
            InitializeComponent();
            lblTitle.Text = "ValmeVan Support (" + strCode + ")";
            strCode_ = strCode;
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // Closes the page by popping the modal stack, so it assumes the page was shown with
            // PushModalAsync.
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Validates the form, builds a TicketModel from the fields, submits it and reports the
        /// outcome in an alert.
        /// </summary>
        private async void btnTicketCreate_Clicked(object sender, EventArgs e)
        {
            // The custom field object and both lists are created up front, so the later
            // assignments and Add calls have objects to write into.
            TicketModel tiket = new TicketModel();
            tiket.custom_fields = new TicketModel_Custom();
            tiket.cc_emails = new List<string>();
            tiket.tags = new List<string>();
            // The loading indicator is shown before validation. The finally block hides it on
            // every path, including each early return for a missing field.
            clsCommon.ShowLoading("Creating Ticket..");
            try
            {
                // Checks run in a fixed order and stop at the first failure, focusing that
                // control. Text made only of whitespace counts as empty.
                if (ddQueryType.SelectedItem == null)
                {
                    await DisplayAlert("Required", "Please Select Query Type", "Ok");
                    ddQueryType.Focus();
                    return;
                }
                if (txtName.Text.Trim().Length == 0)
                {
                    await DisplayAlert("Required", "Please Enter Your Name", "Ok");
                    txtName.Focus();
                    return;
                }
                if (txtEmail.Text.Trim().Length == 0)
                {
                    await DisplayAlert("Required", "Please Enter Your Email", "Ok");
                    txtEmail.Focus();
                    return;
                }
                if (txtMobileNumber.Text.Trim().Length == 0)
                {
                    await DisplayAlert("Required", "Please Enter Your Mobile Number", "Ok");
                    txtMobileNumber.Focus();
                    return;
                }
                if (ddGroup.SelectedItem == null)
                {
                    await DisplayAlert("Required", "Please Select Group", "Ok");
                    ddGroup.Focus();
                    return;
                }
              
                if (txtSubject.Text.Trim().Length == 0)
                {
                    await DisplayAlert("Required", "Subject is Empty", "Ok");
                    txtSubject.Focus();
                    return;
                }
                if (txtBody.Text.Trim().Length == 0)
                {
                    await DisplayAlert("Required", "Explain Your Query ", "Ok");
                    txtBody.Focus();
                    return; 
                }
                // Connectivity is checked only after all fields pass, so an offline user still
                // sees any field errors first.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await DisplayAlert("Required", "You are offline , Make sure you have internet connection for raise ticket", "Ok");
                    return;
                }

                
                tiket.name = txtName.Text;
                tiket.email = txtEmail.Text;
                tiket.phone = txtMobileNumber.Text;
                tiket.subject = txtSubject.Text;
                tiket.type = ddQueryType.SelectedItem.ToString();
               
                string strgroup=ddGroup.SelectedItem.ToString();
                // Maps the displayed group name to a numeric group id by exact, case-sensitive
                // string match. A name that matches no case leaves group_id as TicketModel sets
                // it.
                switch (strgroup)
                {
                    case "Animal Tissue Culture":
                        tiket.group_id = 22000156020;
                        break;
                    case "Chemicals and Plasticware":
                        tiket.group_id = 22000156023;
                        break;
                    case "Higronics":
                        tiket.group_id = 22000160190;
                        break;
                    case "Microbiology":
                        tiket.group_id = 22000156021;
                        break;
                    case "Molecular biology":
                        tiket.group_id = 22000156022;
                        break;
                    case "Plant Tissue Culture":
                        tiket.group_id = 22000160100;
                        break;
                    case "Product Management":
                        tiket.group_id = 22000148231;
                        break;
                    case "Sales":
                        tiket.group_id = 22000148233;
                        break;
                    case "QA":
                        tiket.group_id = 22000148232;
                        break;
                    case "Technical Support":
                        tiket.group_id = 22000165590;
                        break;
                    
                }


                tiket.status = 2;
                tiket.priority = 1;
                tiket.description =    txtBody.Text;
                foreach (var s in txtCCMail.Text.Split(','))
                {
                    if (s.Trim().Length > 0)
                    {
                        tiket.cc_emails.Add(s.Trim());
                    }
                }

                tiket.source = 2;
                // The mobile number is sent twice, once as phone and once as the contact_no custom
                // field.
                tiket.custom_fields.contact_no = txtMobileNumber.Text;
                tiket.custom_fields.product_code_no = strCode_;
                tiket.custom_fields.lot_no = txtLotNumber.Text;
                tiket.tags.Add("ValmeVan Price List App");
                TicketResponse _Response = await clsAPI.CreteTicket(tiket);
                // Only an iStatus of 1 counts as success. Any other value shows the response
                // Message to the user.
                if (_Response.iStatus == 1)
                {
                    await DisplayAlert("Success", "Ticket Raised Successfully !", "Ok");
                }
                else
                {
                    await DisplayAlert("Something Goes Wrong !", "Unable to Raise Ticket " + _Response.Message, "Ok");
                }
            }
            catch (Exception ex)
            {

                // Any exception, including one from the submit call, ends here with a generic
                // message. The ticket data is not kept for a retry.
                await DisplayAlert("ERROR", "Something Goes Wrong !", "Ok");
            }
           
            finally 
            { 
                tiket = null;
                clsCommon.HideLoading();
            }
            

        }
    }
}
