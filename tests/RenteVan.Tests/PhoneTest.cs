using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using eTracker.Database;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using RenteVan.Model;
using SQLite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenteVan.Tests
{
    /// <summary>
    /// Starts the app on the stand-in phone, on a new database in a folder of the test run's own,
    /// and reads what the phone shows.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter screen = new StringWriter();
        Phone.Phone phone;
        protected readonly string started;

        static PhoneTest()
        {
            Environment.SetEnvironmentVariable("RENTEVAN_API_URL", ApiServer.Url + "/P_L/api/");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
        }

        protected PhoneTest()
        {
            using (SQLiteConnection database = new SQLiteConnection(Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), dbConstants.DatabaseFilename)))
            {
                database.DropTable<PRODUCT>();
                database.DropTable<VERSION>();
            }
            Console.SetOut(screen);
            started = Start();
        }

        /// <summary>
        /// Starts the app again, on the same database, and returns what it shows first.
        /// </summary>
        protected string Start()
        {
            phone?.Dispose();
            screen.GetStringBuilder().Clear();
            phone = new Phone.Phone();
            return screen.ToString();
        }

        protected string Say(params string[] lines)
        {
            screen.GetStringBuilder().Clear();
            foreach (string line in lines)
            {
                phone.Command(line);
            }
            return screen.ToString();
        }

        protected static void Store(params PRODUCT[] rows)
        {
            dbConstants.SqliteCon.InsertAll(rows);
        }

        protected static readonly PRODUCT[] Catalogue =
        {
            new PRODUCT { CODE = "GM001-500G", NAME = "Agar Powder", PRICE = "120.50", PACK = "500 g", USAGES = "Culture media", PAGE = "12", HSN = "3821", Group_N = "Microbiology" },
            new PRODUCT { CODE = "gm0015", NAME = "Nutrient Broth", PRICE = "80", PAGE = "14" },
            new PRODUCT { CODE = "TC100", NAME = "MRS BROTH", PRICE = "300", PAGE = "30" },
        };

        /// <summary>
        /// The codes of the rows the list shows, in order.
        /// </summary>
        protected static string[] Rows(string shown)
        {
            return Regex.Matches(shown.Substring(shown.LastIndexOf("lsData:")), @"^  \d+\. ([^ |]+)", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        }

        public void Dispose()
        {
            phone.Dispose();
            Console.SetOut(console);
        }
    }

    /// <summary>
    /// The stand-in API server, run in this process on the free port that RENTEVAN_API_URL names
    /// for every test, from its start until it is disposed.
    /// </summary>
    public sealed class ApiServer : IDisposable
    {
        public static readonly string Url = "http://127.0.0.1:" + FreePort();
        public static readonly Product_Response Catalogue = JsonConvert.DeserializeObject<Product_Response>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalogue.json")));
        readonly WebApplication app;

        public ApiServer()
        {
            app = Server.Program.Build(new[] { "--urls", Url, "--contentRoot", AppContext.BaseDirectory, "--Logging:LogLevel:Default", "None" });
            app.Start();
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            app.StopAsync().Wait();
            ((IDisposable)app).Dispose();
        }
    }
}
