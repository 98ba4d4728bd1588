/*
 * Checks what the first start leaves in the database and shows on screen, and how the main page
 * searches the stored products.
 */
using System;
using eTracker.Database;
using RenteVan.Model;
using Xunit;

namespace RenteVan.Tests
{
    public class MainPageTests : PhoneTest
    {
        [Fact]
        public void StartCreatesTablesSeedsVersionAndShowsTitle()
        {
            Assert.True(dbConstants.TableExist("PRODUCT"));
            Assert.Equal(new[] { "00000000" }, dbConstants.SqliteCon.Table<VERSION>().ToList().ConvertAll(v => v.VER));
            Assert.Equal(Environment.MachineName, clsAPI.LoggedDevice.deviceName);
            // The title shows the current year and the last two digits of the next year, after two
            // spaces.
            Assert.Contains("lblTitle:  ValmeVan Price List (" + DateTime.Now.Year + "-" + DateTime.Now.AddYears(1).ToString("yy") + ")", started);
        }

        /// <summary>
        /// The cases show that matching ignores case, as with gm001-500g and MRS BROTH. Rows keep
        /// the order they were stored in.
        /// </summary>
        [Theory]
        [InlineData("Code", "Equal", "gm001-500g", new[] { "GM001-500G" })]
        [InlineData("Code", "Contains", "M001", new[] { "GM001-500G", "gm0015" })]
        [InlineData("Code", "Start With", "gm00", new[] { "GM001-500G", "gm0015" })]
        [InlineData("Description", "Equal", "agar powder", new[] { "GM001-500G" })]
        [InlineData("Description", "Contains", "broth", new[] { "gm0015", "TC100" })]
        [InlineData("Description", "Start With", "aga", new[] { "GM001-500G" })]
        public void SearchFindsStoredRows(string value, string operation, string text, string[] codes)
        {
            Store(Catalogue);
            string shown = Say("pick ddValue " + value, "pick ddOperation " + operation, "type txtSerach " + text, "tap btnSerach");
            Assert.Equal(codes, Rows(shown));
            Assert.Contains("lblMessage: Total " + codes.Length + " Product Found", shown);
        }

        [Fact]
        public void ReturnKeySearchesAndShortTextLeavesTheList()
        {
            Store(Catalogue);
            string shown = Say("type txtSerach GM001-500G", "enter txtSerach");
            Assert.Equal(new[] { "GM001-500G" }, Rows(shown));
            // A row joins the code, the name and the price, with the price followed by the rupee
            // sign.
            Assert.Contains("1. GM001-500G | Agar Powder | Price : 120.50 ₹", shown);

            // A two-letter text does not replace the result: the list and the count still show
            // GM001-500G.
            shown = Say("type txtSerach tc", "tap btnSerach");
            Assert.Equal(new[] { "GM001-500G" }, Rows(shown));
            Assert.Contains("lblMessage: Total 1 Product Found", shown);
        }
    }
}
