/*
 * Drives the failure analysis applet through an AppletHost and reads back control text and the
 * rendered page from Show. Criteria go into the controls, and NavigationBar1 commands move between
 * the criteria page and the analysis page. Analyse always uses the DOWNTOWN group with the given
 * dates, fail type and unit, then presses Next, so each test starts on the results page of a host
 * newly made by Host.Open. A refused criterion reads back as the control's text ending in "!
 * message", and grids report their size as "N rows".
 */
using System;
using System.Linq;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>
    /// Failure analysis of an asset group, and failures per asset.
    /// </summary>
    public class FailureAnalysisTests
    {
        /// <summary>
        /// An empty failType means no fail type filter: AFailType_CountsOnlyItsWorkOrders counts
        /// fewer work orders once F400 is given.
        /// </summary>
        private static AppletHost Analyse(string start, string end, string failType = "", string unit = "Miles")
        {
            AppletHost host = Host.Open();
            host.Open("FailureAnalysisApplet");
            host.Enter("ebGroupID", "DOWNTOWN");
            host.Enter("ebStartDate", start);
            host.Enter("ebEndDate", end);
            host.Enter("ebFailType", failType);
            host.Enter("ddbUOM", unit);
            host.Press("NavigationBar1", "OnNextFromCriteria");
            return host;
        }

        [Fact]
        public void Criteria_DefaultToToday_RefuseWrongCriteria_AndTakeTheFailTypeFromThePopup()
        {
            AppletHost host = Host.Open();
            host.Open("FailureAnalysisApplet");
            // Before anything is entered, the end date holds today in the current culture's short
            // date form.
            Assert.Equal(DateTime.Today.ToShortDateString(), host.Control("ebEndDate"));
            host.Enter("ebGroupID", "DOWNTOWN");
            // The end date is still today, so a start of today is not before the end and Next is
            // refused, with the message on the start date control.
            host.Enter("ebStartDate", DateTime.Today.ToString("yyyy-MM-dd"));
            host.Press("NavigationBar1", "OnNextFromCriteria");
            Assert.EndsWith("! The start date must be before the end date.", host.Control("ebStartDate"));
            host.Enter("ebStartDate", "2019-01-01");
            host.Enter("ebGroupID", "NOWHERE");
            host.Press("NavigationBar1", "OnNextFromCriteria");
            Assert.EndsWith("! No asset group has this ID.", host.Control("ebGroupID"));
            host.Enter("ebGroupID", "DOWNTOWN");
            host.Enter("ebFailType", "F999");
            host.Press("NavigationBar1", "OnNextFromCriteria");
            Assert.EndsWith("! No failure has this code.", host.Control("ebFailType"));
            // After each refusal the criteria page is still the one shown.
            Assert.Contains("[FailureAnalysisCriteria.aspx]", host.Show());

            // The fail type popup opens a search grid, and closing it after a row is selected
            // writes that row's code into ebFailType.
            host.Press("ebFailType", "OnFailTypePopup");
            Assert.Equal("4 rows", host.Control("gdSearch"));
            host.Select("gdSearch", 1);
            host.Close();
            Assert.Equal("F200", host.Control("ebFailType"));
            host.Enter("ddbUOM", "Kilometers");
            host.Press("NavigationBar1", "OnNextFromCriteria");
            // F200's description is Pothole, the same text FailureViewerTests reads for key 3.
            Assert.Equal("Pothole", host.Control("ebDescription"));
            host.Press("NavigationBar1", "OnPrevFromAnalysis");
            // Going back keeps the chosen unit. StartsWith is used because drop-down text can
            // carry more after the value, as the asset type drop-down in FailureViewerTests shows.
            Assert.StartsWith("Kilometers", host.Control("ddbUOM"));
        }

        [Fact]
        public void Results_ListEachAssetOfTheGroup_AndChartTheGroupAndTheSelectedAssetPerYear()
        {
            AppletHost host = Analyse("2019-01-01", "2025-12-31");
            string page = host.Show();
            Assert.Equal("4 rows", host.Control("gAssets"));
            // The 3 matches the three rows that OnFailuresZoom lists for the asset whose row ends
            // in 4.
            Assert.Contains("| Sign | Sign #S-1 | STOP | 3 | Stop sign at Main and 1st | 4 |", page);
            Assert.Contains("| Light Pole | Pole #LP-7 | LED | 2 |", page);
            Assert.Equal("Failures per year", host.Control("cFailures"));
            // A seven-year range gives one x value per year, and the group series has a value for
            // each of them.
            Assert.Contains("x: 2019 | 2020 | 2021 | 2022 | 2023 | 2024 | 2025", page);
            Assert.Contains("Group failures: 0.25 | 0.5 | 0.25 | 0.25 | 0 | 0.66 | 0.25", page);

            host.Select("gAssets", 2);
            // Selecting a grid row and then pressing OnSelectAssetFromGrid adds that asset's own
            // series next to the group's.
            host.Press("gAssets", "OnSelectAssetFromGrid");
            Assert.Contains("Asset failures: 1 | 1 | 1 | 0 | 0 | 0 | 0", host.Show());
            host.Press("NavigationBar1", "OnPrevFromAnalysis");
            Assert.Contains("[FailureAnalysisCriteria.aspx]", host.Show());
        }

        [Fact]
        public void Zoom_ListsTheAssetsFailureWorkOrdersInTheRange_OnlyOfTheChosenFailure()
        {
            AppletHost host = Analyse("2019-01-01", "2025-12-31");
            host.Press("gAssets", "OnFailuresZoom", 4);
            Assert.Equal("3 rows", host.Control("gFailures"));
            // WO-1003 stays out of the zoom even with no fail type filter.
            Assert.DoesNotContain("WO-1003", host.Show());

            host = Analyse("2019-01-01", "2025-12-31", "F100");
            host.Press("gAssets", "OnFailuresZoom", 4);
            Assert.Equal("2 rows", host.Control("gFailures"));
            Assert.DoesNotContain("WO-1010", host.Show());
        }

        [Fact]
        public void AFailType_CountsOnlyItsWorkOrders()
        {
            AppletHost host = Analyse("2019-01-01", "2025-12-31", "F400");

            // Over the same range as the unfiltered results, the sign drops from 3 to 1 and the
            // LED pole from 2 to 0.
            Assert.Contains("| Sign | Sign #S-1 | STOP | 1 |", host.Show());
            Assert.Contains("| Light Pole | Pole #LP-7 | LED | 0 |", host.Show());
        }

        [Fact]
        public void LinearAssets_CountOnlyWorkOrdersThatReachIntoTheirFootRange()
        {
            AppletHost host = Analyse("2023-01-01", "2024-12-31");

            // Both linear assets show an empty unit type column. Over these two years the road
            // counts none and the rail counts one.
            Assert.Contains("| Roadway | Road #R-1 |  | 0 |", host.Show());
            Assert.Contains("| Linear Asset | Rail #G-1 |  | 1 |", host.Show());
        }

        /// <summary>
        /// Only the fifth value differs between the units: 0.25 per mile is about 0.1553 per
        /// kilometre (0.25 / 1.609). The third value stays 0.25, so not every value is scaled by
        /// length.
        /// </summary>
        [Theory]
        [InlineData("Miles", "Group failures: 0 | 0 | 0.25 | 0 | 0.25 |")]
        [InlineData("Kilometers", "Group failures: 0 | 0 | 0.25 | 0 | 0.1553 |")]
        public void RoadFailures_AreCountedPerUnitOfLength(string unit, string groupFailures)
        {
            AppletHost host = Analyse("2020-01-01", "2021-12-31", "", unit);

            Assert.Equal("Failures per month", host.Control("cFailures"));
            Assert.Contains("x: Jan 2020 | Feb 2020 |", host.Show());
            Assert.Contains(groupFailures, host.Show());
        }

        /// <summary>
        /// The two end dates differ by one day, so these rows pin where the chart switches from
        /// months to years.
        /// </summary>
        [Theory]
        [InlineData("2019-01-01", "2023-12-01", "Failures per month")]
        [InlineData("2019-01-01", "2023-12-02", "Failures per year")]
        public void TheChart_CountsPerMonthUnderSixtyMonths_AndPerYearFromThen(string start, string end, string title)
        {
            AppletHost host = Analyse(start, end);

            Assert.Equal(title, host.Control("cFailures"));
        }

        [Fact]
        public void WorkOrders_CountOnlyWhenInitiatedInsideTheRange_TheEndDateIncluded()
        {
            // With the end at 2021-07-01 only WO-1001 counts, and one day later WO-1002 joins it.
            // So WO-1002 falls after 2021-07-01 and no later than 2021-07-02.
            AppletHost host = Analyse("2020-03-15", "2021-07-01");
            Assert.Contains("| Sign | Sign #S-1 | STOP | 1 |", host.Show());
            host.Press("gAssets", "OnFailuresZoom", 4);
            Assert.Contains("WO-1001", host.Show());
            Assert.DoesNotContain("WO-1002", host.Show());

            host = Analyse("2020-03-15", "2021-07-02");
            Assert.Contains("| Sign | Sign #S-1 | STOP | 2 |", host.Show());
            // Exactly one line may hold "Group failures:". Splitting on newline and trimming the
            // carriage return make the check hold for either line ending, and the last value is
            // 0.25 once WO-1002 counts.
            Assert.EndsWith(" | 0.25", host.Show().Split('\n').Single(line => line.Contains("Group failures:")).TrimEnd('\r'));
            host.Press("gAssets", "OnFailuresZoom", 4);
            Assert.Contains("WO-1002", host.Show());
        }
    }
}
