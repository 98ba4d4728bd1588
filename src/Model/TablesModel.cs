/*
 * Data shapes for a product catalogue: PRODUCT and VERSION are SQLite table rows, while
 * Product_Response, Product and VersionResponse receive JSON from a server. Product carries the
 * same fields as PRODUCT, so a product list and its version string from Product_Response can be
 * stored locally as PRODUCT rows and a VERSION row. TicketModel with TicketModel_Custom describes
 * an outgoing support request, and TicketResponse its reply. m_Device holds details about the
 * device.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;


namespace RenteVan.Model
{
    [Preserve(AllMembers = true)]
    [Table("PRODUCT")]
    public class PRODUCT
    {
        public int ID { get; set; }
        public string CODE { get; set; }
        public string PACK { get; set; }
        public string QTY { get; set; }
        public string PRICE { get; set; }
        public string NAME { get; set; }
        public string USAGES { get; set; }
        public string INFO { get; set; }
        public string PAGE { get; set; }
        public string HSN { get; set; }
        public string Group_N { get; set; }

        /// <summary>
        /// Display label built on every read, e.g. CODE "A1" and NAME "Pen" give "A1 [Pen] ", with
        /// a trailing space; a null part becomes an empty string.
        /// </summary>
        public string CODE_NAME { get { return CODE + " [" + NAME  + "] "; }}
      }



    [Preserve(AllMembers = true)]
    [Table("VERSION")]
    public class VERSION
    {
        public string VER { get; set; }
    }

    /// <summary>
    /// Reply carrying a status code, the product list, a version string and a message.
    /// </summary>
    public class Product_Response
    {

        [JsonProperty]
        public int status { get; set; }

        [JsonProperty]
        public List<Product> products { get; set; }

        [JsonProperty]
        public string Version { get; set; }

        [JsonProperty]
        public string Message { get; set; }
    }

    /// <summary>
    /// Same fields as PRODUCT, but the group field is spelled GROUP_N here and Group_N in PRODUCT,
    /// so copying between them must pair these two by hand.
    /// </summary>
    public class Product
    {
        
            [JsonProperty]
        public int ID { get; set; }

            [JsonProperty]
            public string CODE { get; set; }

            [JsonProperty]
            public string PACK { get; set; }
            [JsonProperty]
            public string QTY { get; set; }
            [JsonProperty]
            public string PRICE { get; set; }
            [JsonProperty]
            public string NAME { get; set; }
            [JsonProperty]
            public string USAGES { get; set; }
            [JsonProperty]
            public string INFO { get; set; }
            [JsonProperty]
            public string PAGE { get; set; }
            [JsonProperty]
            public string HSN { get; set; }
            [JsonProperty]
            public string GROUP_N { get; set; }

    }

    /// <summary>
    /// Support request with contact details, subject and description, numeric group, status,
    /// priority and source codes, CC addresses, tags and extra custom fields.
    /// </summary>
    public class TicketModel
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string subject { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public long group_id { get; set; }
        public int status { get; set; }
        public int priority { get; set; }
        public int source { get; set; }
        public List<string> cc_emails { get; set; }
        public List<string> tags { get; set; }
        public TicketModel_Custom custom_fields { get; set; }
    }

    /// <summary>
    /// Extra request fields, all text, including quantity.
    /// </summary>
    public class TicketModel_Custom
    {
        public string city { get; set; }
        public string country { get; set; }
        public string institutecompany_name { get; set; }
        public string contact_no { get; set; }
        public string product_code_no { get; set; }
        public string lot_no { get; set; }
        public string quantity { get; set; }
    }

    public  class TicketResponse
    {
        /// <summary>
        /// The status here is named iStatus, unlike the status property in the other responses.
        /// </summary>
        [JsonProperty]
        public int iStatus { get; set; }
        [JsonProperty]
        public string Message { get; set; }
    }

    /// <summary>
    /// Describes the device: name, type, idiom, manufacturer, platform, version and a MODE value.
    /// </summary>
    public class m_Device
    {
        public string device { get; set; }
        public string deviceName { get; set; }
        public string deviceType { get; set; }
        public string idiom { get; set; }
        public string manufacturer { get; set; }
        public string platform { get; set; }
        public string version { get; set; }
        public string MODE { get; set; }
    }

    /// <summary>
    /// Reply with a status code, a version string and a message.
    /// </summary>
    public class VersionResponse
    {
        [JsonProperty]
        public int status { get; set; }
        [JsonProperty]
        public string VERSION { get; set; }
        [JsonProperty]
        public string Message { get; set; }
    }
}
