/*
 * Checks the app against the in-process API server: the version check on start, replacing the
 * stored catalogue, and raising a support ticket. Each test opens an ApiServer only around the
 * steps that should reach it, so steps outside the using block meet no server.
 */
using System;
using System.Linq;
using eTracker.Database;
using Newtonsoft.Json;
using RenteVan.Model;
using Xunit;

namespace RenteVan.Tests
{
    public class ApiTests : PhoneTest
    {
        [Fact]
        public void VersionCheckAsksForUpdateOnlyWhenServerAnswers()
        {
            // started was taken by the base constructor with no server up, so the version check
            // must have shown no alert.
            Assert.DoesNotContain("** ", started);
            using (new ApiServer())
            {
                Assert.Contains("** Update Found !", Start());
                string shown = Say("Yes");
                // 00000000 is the version seeded on first start. The new version is whatever
                // catalogue.json holds.
                Assert.Contains(string.Join(Environment.NewLine, "pnlUpdate", "lblOldVersion: 00000000", "lblNewVersion: " + ApiServer.Catalogue.Version), shown);
                Assert.DoesNotContain("pnlMain", shown);
            }
        }

        [Fact]
        public void UpdateReplacesCatalogueAndStoresVersion()
        {
            Store(Catalogue);
            using (new ApiServer())
            {
                Start();
                Say("Yes");
            }
            // The server is gone at this point, so the update fails with an alert, which OK then
            // dismisses.
            Assert.Contains("** Something Goes Wrong !", Say("tap btnUpdate"));
            Say("OK");
            using (new ApiServer())
            {
                Assert.Contains("** Success: " + ApiServer.Catalogue.products.Count + " Products Saved Successfully !", Say("tap btnUpdate"));
                string shown = Say("OK");
                Assert.Contains("pnlMain", shown);
                Assert.DoesNotContain("pnlUpdate", shown);
                // Only the server's products remain, in the server's order. The three rows stored
                // first are replaced, not kept.
                Assert.Equal(ApiServer.Catalogue.products.Select(p => p.CODE + " " + p.GROUP_N), dbConstants.SqliteCon.Table<PRODUCT>().ToList().Select(p => p.CODE + " " + p.Group_N));
                Assert.Equal(new[] { ApiServer.Catalogue.Version }, dbConstants.SqliteCon.Table<VERSION>().ToList().Select(v => v.VER));
                // The stored version now equals the server's, so a restart asks for no update.
                Assert.DoesNotContain("** ", Start());
            }
        }

        [Fact]
        public void SupportTicketNeedsRequiredFieldsThenReachesServer()
        {
            Store(Catalogue);
            Say("type txtSerach GM001-500G", "tap btnSerach", "row 1", "Support");
            using (new ApiServer())
            {
                string shown = Say("pick ddQueryType Price Request", "type txtName Asha Rao", "type txtEmail asha@lab.example", "type txtMobileNumber 9800000000",
                    "type txtCCMail a@x.example, b@y.example,", "pick ddGroup Microbiology", "type txtBody Need a quote", "type txtLotNumber L42", "tap btnTicketCreate");
                Assert.Contains("** Required: Subject is Empty", shown);

                shown = Say("Ok", "type txtSubject Quote", "tap btnTicketCreate");
                Assert.Contains("** Success: Ticket Raised Successfully !", shown);
                // The server runs in this process and writes each ticket to the console, which the
                // screen captures. A fresh server numbers its tickets from 1.
                string line = shown.Split(Environment.NewLine).Single(l => l.StartsWith("Ticket "));
                Assert.StartsWith("Ticket 1: ", line);
                TicketModel ticket = JsonConvert.DeserializeObject<TicketModel>(line.Substring(line.IndexOf('{')));
                Assert.Equal(("Price Request", "Asha Rao", "Quote", "Need a quote"), (ticket.type, ticket.name, ticket.subject, ticket.description));
                Assert.Equal(22000156021, ticket.group_id);
                // The CC text is split on commas, with spaces trimmed and the trailing empty entry
                // dropped.
                Assert.Equal(new[] { "a@x.example", "b@y.example" }, ticket.cc_emails);
                Assert.Equal(("GM001-500G", "L42"), (ticket.custom_fields.product_code_no, ticket.custom_fields.lot_no));
                Assert.Equal(new[] { "ValmeVan Price List App" }, ticket.tags);

                shown = Say("Ok", "type txtEmail asha", "tap btnTicketCreate");
                // The server's refusal message is shown after the app's own text.
                Assert.Contains("** Something Goes Wrong !: Unable to Raise Ticket email must be an address", shown);
            }
        }
    }
}
