/*
 * Checks the action sheet that a list row opens, and the product page, by the addresses they hand
 * to the browser and the pages they lead to.
 */
using System;
using Xunit;

namespace RenteVan.Tests
{
    public class ProductTests : PhoneTest
    {
        [Fact]
        public void RowSheetOpensDocumentsProductPageAndSupport()
        {
            Store(Catalogue);
            Say("type txtSerach GM00", "tap btnSerach");
            string sheet = Say("row 1");
            Assert.Contains("** GM001-500G [Agar Powder] " + Environment.NewLine + " Page No: 12", sheet);
            Assert.Contains("[TD] [MSDS] [On Web] [Support] [More Info] [Cancel]", sheet);
            // Document addresses use the code up to its first hyphen: GM001-500G gives GM001.pdf,
            // while gm0015 is used whole.
            Assert.Contains("Browser opens: http://www.labs.example/TD/GM001.pdf", Say("TD"));
            Assert.Contains("Browser opens: http://downloads.example/MSDS/gm0015.pdf", Say("row 2", "MSDS"));
            Assert.Contains("Browser opens: http://www.labs.example/intl/en/products/xx/xx/xx-GM001", Say("row 1", "On Web"));
            Assert.Contains("txtCode: gm0015", Say("row 2", "More Info"));
            Say("tap btnBack");
            Assert.Contains("lblTitle: ValmeVan Support (GM001-500G)", Say("row 1", "Support"));
            // The support page's back button is tapped by its text, which Find tries when no
            // element has that name.
            Assert.Contains("=== MainPage", Say("tap Back to Search"));
        }

        [Fact]
        public void ProductPageShowsFieldsOpensAddressesAndGoesBack()
        {
            Store(Catalogue);
            Say("type txtSerach GM001-500G", "tap btnSerach");
            string page = Say("row 1", "More Info");
            Assert.Contains(string.Join(Environment.NewLine, "txtCode: GM001-500G", "txtPackSize: 500 g", "txtPrice: 120.50", "txtName: Agar Powder",
                "txtUsages: Culture media", "txtPageNo: 12", "txtHSN: 3821", "txtGroup: Microbiology"), page);
            Assert.Contains("Browser opens: http://www.downloads.example/MSDS/GM001.pdf", Say("tap btnMSDS"));
            Assert.Contains("Browser opens: http://www.downloads.example/TD/GM001.pdf", Say("tap btnTD"));
            Assert.Contains("Browser opens: http://www.labs.example/intl/en/products/xx/xx/xx-GM001", Say("tap btnWEb"));
            Assert.Contains("=== MainPage", Say("tap btnBack"));
        }
    }
}
