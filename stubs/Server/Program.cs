// Stands in for the vendor's product and ticket API, which can't be reached from here. The
// catalogue is catalogue.json in the content root, read on each request, so editing it publishes
// a new version; tickets are kept in memory, numbered and written to the console, and one whose
// email is not an address is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            WebApplication app = WebApplication.Create(args);
            string cataloguePath = Path.Combine(app.Environment.ContentRootPath, "catalogue.json");
            List<JsonObject> tickets = new List<JsonObject>();

            app.MapPost("/P_L/api/Product/GET_VERSION", (JsonObject device) =>
            {
                if ((string)device["MODE"] != "VERSION_CHECK")
                {
                    return Refused("VERSION_CHECK");
                }
                JsonNode catalogue = JsonNode.Parse(File.ReadAllText(cataloguePath));
                return new JsonObject { ["status"] = 1, ["VERSION"] = catalogue["Version"].DeepClone() };
            });

            app.MapPost("/P_L/api/Product/GetAllProduct", (JsonObject device) =>
            {
                if ((string)device["MODE"] != "DOWNLOAD_PRODUCT")
                {
                    return Refused("DOWNLOAD_PRODUCT");
                }
                JsonNode catalogue = JsonNode.Parse(File.ReadAllText(cataloguePath));
                return new JsonObject { ["status"] = 1, ["products"] = catalogue["products"].DeepClone(), ["Version"] = catalogue["Version"].DeepClone() };
            });

            app.MapPost("/P_L/api/Ticket/Raise", (JsonObject ticket) =>
            {
                if (!((string)ticket["email"]).Contains('@'))
                {
                    return new JsonObject { ["iStatus"] = 0, ["Message"] = "email must be an address" };
                }
                int number;
                lock (tickets)
                {
                    tickets.Add(ticket);
                    number = tickets.Count;
                }
                Console.WriteLine("Ticket " + number + ": " + ticket.ToJsonString());
                return new JsonObject { ["iStatus"] = 1, ["Message"] = "Ticket " + number + " raised" };
            });

            return app;
        }

        static JsonObject Refused(string mode)
        {
            return new JsonObject { ["status"] = 0, ["Message"] = "MODE must be " + mode };
        }
    }
}
