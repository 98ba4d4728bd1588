/*
 * Posts JSON requests to a remote API and turns the JSON replies into response objects. The
 * version and product calls set MODE on the shared static LoggedDevice and post it, so
 * LoggedDevice must be assigned before either is called. The ticket call posts the ticket it is
 * given. Each call creates its own HttpClient and disposes it in finally. Version and product
 * failures come back as a response with status 0 and the exception message, while ticket failures
 * reach the caller.
 */
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using RenteVan.Model;
using Newtonsoft.Json;
using SQLite;

namespace RenteVan
{
    [PreserveAttribute(AllMembers = true)]
    public class clsAPI
    {
        /// <summary>
        /// The environment variable wins when set. Endpoint paths are appended directly, so the
        /// address must end with a slash.
        /// </summary>
        static string strBaseAddress = Environment.GetEnvironmentVariable("RENTEVAN_API_URL") ?? "https://crm.vendor.example/P_L/api/";

        /// <summary>
        /// Both product calls overwrite MODE on this shared instance, so it keeps the mode of the
        /// last call.
        /// </summary>
        public static m_Device LoggedDevice { get; set; }

        public static async Task<VersionResponse> GetLetestVesrion()
        {
            HttpClient client = new HttpClient();

            VersionResponse resObj = new VersionResponse();
            string responceString = "";

            try
            {
                LoggedDevice.MODE = "VERSION_CHECK";
                var response = await client.PostAsJsonAsync(strBaseAddress + "Product/GET_VERSION", LoggedDevice);
                // A non-success HTTP status does not throw here; its body is still read and
                // parsed.
                responceString = await response.Content.ReadAsStringAsync();
                resObj = JsonConvert.DeserializeObject<VersionResponse>(responceString);
            }

            catch (Exception ex)
            {
                // Deserialization is the last assignment in try, so on any exception resObj is
                // still the fresh instance created above.
                resObj.status = 0;
                resObj.Message = ex.Message;
            }

            finally { client.Dispose(); }

            return resObj;
        }

        public static async Task<Product_Response> Get_AllProduct()
        {
            HttpClient client = new HttpClient();

            Product_Response resObj = new Product_Response();
            string responceString = "";

            try
            {
                LoggedDevice.MODE = "DOWNLOAD_PRODUCT";
                var response = await client.PostAsJsonAsync(strBaseAddress + "Product/GetAllProduct", LoggedDevice);
                responceString = await response.Content.ReadAsStringAsync();
                resObj = JsonConvert.DeserializeObject<Product_Response>(responceString);
            }

            catch (Exception ex)
            {
                resObj.status = 0;
                resObj.Message = ex.Message;
            }

            finally { client.Dispose(); }

            return resObj;
        }

        public static async Task<TicketResponse> CreteTicket(TicketModel ticket)
        {
            HttpClient client = new HttpClient();

            try
            {
                var response = await client.PostAsJsonAsync(strBaseAddress + "Ticket/Raise", ticket);
                return JsonConvert.DeserializeObject<TicketResponse>(await response.Content.ReadAsStringAsync());

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally { client.Dispose(); }
        }
    }
}
