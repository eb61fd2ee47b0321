/*
 * Checks the failure lookup and failure code popup applets by their result grid gdSearch. Row
 * counts come back as "N rows", and matching rows are found in the rendered page.
 */
using Welririx.UI.Web;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>
    /// Look up failures, and the failure code popup.
    /// </summary>
    public class FailureLookupTests
    {
        [Fact]
        public void Lookup_ListsTheFailuresWhoseCodeAndDescriptionStartWithTheCriteria()
        {
            AppletHost host = Host.Open();
            host.Open("FailureDefnLookupApplet");
            // Searching with empty criteria lists all five stored failures.
            host.Search();
            Assert.Equal("5 rows", host.Control("gdSearch"));
            // "sign" still matches "Sign knocked down", so the description match does not depend
            // on letter case.
            host.Enter("ebFailureCode", "F");
            host.Enter("ebDescription", "sign");
            host.Search();
            Assert.Equal("1 rows", host.Control("gdSearch"));
            Assert.Contains("| F100 | Sign knocked down", host.Show());
            host.Enter("ebFailureCode", "F9");
            host.Search();
            Assert.Equal("0 rows", host.Control("gdSearch"));
        }

        [Fact]
        public void FailureCodePopup_ForTypeOne_ListsEveryUnexpiredFailure()
        {
            AppletHost host = Host.Open();
            // Asset type 1 with an empty unit type lists four of the five failures, and F300 is
            // the one left out.
            host.Open("FailureCodePopupApplet", 1, "");

            Assert.Equal("4 rows", host.Control("gdSearch"));
            Assert.DoesNotContain("F300", host.Show());
        }

        [Fact]
        public void FailureCodePopup_KeepsFailuresWithoutAssetTypesOrWithTheTypeAndABlankOrEqualUnitType()
        {
            AppletHost host = Host.Open();
            // Rows show the key and then the code. F100 and F400 are kept for a sign with unit
            // type STOP.
            host.Open("FailureCodePopupApplet", 10, "STOP");
            string page = host.Show();
            Assert.Equal("2 rows", host.Control("gdSearch"));
            Assert.Contains("| 2 | F100 |", page);
            Assert.Contains("| 5 | F400 |", page);

            // A different unit type brings in F500.
            host.Open("FailureCodePopupApplet", 10, "YIELD");
            Assert.Contains("| 6 | F500 |", host.Show());
            host.Open("FailureCodePopupApplet", 20, "LED");
            Assert.Equal("1 rows", host.Control("gdSearch"));
        }
    }
}
