using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using eTracker.Database;
using RenteVan.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenteVan.Tests
{
    /// <summary>
    /// Starts the app on the stand-in phone, on a database folder of its own, and reads what the
    /// phone shows.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter screen = new StringWriter();
        protected readonly Phone.Phone phone;
        protected readonly string started;

        protected PhoneTest()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
            Console.SetOut(screen);
            phone = new Phone.Phone();
            started = screen.ToString();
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
}
