/*
 * Drives the failure definition applet. NewFailure fills in a new failure's code, description and
 * expiry date, and AddAssetType adds one asset type row through OnAssetTypeAdd, OnAssetTypeChanged
 * and OnSaveAssetType. The chosen asset type decides which fields are visible, so AddAssetType
 * enters a unit type when one is given and otherwise a roadway type and a feature. Saves are
 * checked in the stored tables through Host.Rows, and refusals as control text ending in "!
 * message". Popups show as "popup:" lines that name the class or search and its arguments, and
 * Close hands back the chosen value.
 */
using System;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>
    /// Define a failure, its asset types, and the unit type and feature popups.
    /// </summary>
    public class FailureDefinitionTests
    {
        /// <summary>
        /// Every new failure here gets the same description and the expiry date 2030-12-31, which
        /// the save test reads back.
        /// </summary>
        private static AppletHost NewFailure(string code)
        {
            AppletHost host = Host.Open();
            host.Open("FailureDefinitionApplet");
            host.Enter("ebFailCode", code);
            host.Enter("ebDescription", "Sign post bent");
            host.Enter("ebExpireDate", "2030-12-31");
            return host;
        }

        private static void AddAssetType(AppletHost host, string assetType, string unitType, string roadwayType, string feature)
        {
            host.Press("NavigationBar1", "OnAssetTypeAdd");
            host.Enter("ddbAssetType", assetType);
            // OnAssetTypeChanged runs after the type is entered because it sets which of the unit
            // type, roadway type and feature controls are visible.
            host.Press("ddbAssetType", "OnAssetTypeChanged");
            // A null unitType marks a roadway row, so the roadway type goes into ddbRWType instead
            // of the unit type box.
            host.Enter(unitType == null ? "ddbRWType" : "ebUnitType", unitType ?? roadwayType);
            // A null feature is entered as an empty string, so the feature box is always set.
            host.Enter("ebFeature", feature ?? "");
            host.Press("NavigationBar1", "OnSaveAssetType");
        }

        [Fact]
        public void SavingANewFailure_StoresItAndItsAssetTypesUnderNewKeys_AndReturnsHome()
        {
            AppletHost host = NewFailure("F700");
            AddAssetType(host, "10", "STOP", null, null);
            AddAssetType(host, "100", null, "Marking", "EDGE");
            host.Press("NavigationBar1", "OnSaveFailure");

            Assert.Contains("[home]", host.Show());
            Assert.Contains("message: The failure definition was saved.", host.Show());
            var failure = Assert.Single(Host.Rows("Failures", "Failure = 'F700'"));
            // The new failure gets key 7, and its asset type rows get keys above 6, after the rows
            // already stored.
            Assert.Equal(7, failure["FailureDefinitionKey"]);
            Assert.Equal(new DateTime(2030, 12, 31), failure["ExpireDate"]);
            Assert.Equal(2, Host.Rows("AssetFailures", "FailureDefinitionKey = 7 AND FailureAssetKey > 6").Length);
            // The roadway row is found by numeric AssetFeatureType and AssetFeature columns, not
            // by the codes that were typed.
            Assert.Single(Host.Rows("AssetFailures", "FailureDefinitionKey = 7 AND AssetType = 100 AND AssetFeatureType = 3 AND AssetFeature = 3"));
        }

        [Fact]
        public void AssetTypeDropDown_ShowsTheFieldsOfTheType_AndTheGridListsTheRows()
        {
            AppletHost host = NewFailure("F700");
            host.Press("NavigationBar1", "OnAssetTypeAdd");
            // Both controls are read into one string: a fresh row shows asset type 0 and a hidden
            // unit type box.
            Assert.Equal("0 [hidden]", host.Control("ddbAssetType") + host.Control("ebUnitType"));
            host.Enter("ddbAssetType", "100");
            host.Press("ddbAssetType", "OnAssetTypeChanged");
            // Type 100 hides the unit type and shows the roadway type and feature. Type 10 does
            // the reverse, and type 1 hides both the unit type and the roadway type.
            Assert.EndsWith("[hidden]", host.Control("ebUnitType"));
            Assert.DoesNotContain("[hidden]", host.Control("ddbRWType") + host.Control("ebFeature"));
            host.Enter("ddbAssetType", "10");
            host.Press("ddbAssetType", "OnAssetTypeChanged");
            Assert.DoesNotContain("[hidden]", host.Control("ebUnitType"));
            Assert.EndsWith("[hidden]", host.Control("ebFeature"));
            host.Enter("ddbAssetType", "1");
            host.Press("ddbAssetType", "OnAssetTypeChanged");
            Assert.EndsWith("[hidden]", host.Control("ebUnitType"));
            Assert.EndsWith("[hidden]", host.Control("ddbRWType"));

            host.Enter("ddbAssetType", "100");
            host.Enter("ddbRWType", "Lane");
            host.Enter("ebFeature", "TRVL");
            host.Press("NavigationBar1", "OnSaveAssetType");
            // The saved row appears in the asset type grid with its type name, roadway type and
            // feature.
            Assert.Contains("| Roadway |  | Lane | TRVL | 1", host.Show());
        }

        [Fact]
        public void UnitTypeAndFeaturePopups_FillTheirFieldsOnReturn()
        {
            AppletHost host = NewFailure("F700");
            host.Press("NavigationBar1", "OnAssetTypeAdd");
            host.Enter("ddbAssetType", "10");
            host.Enter("ebUnitType", "ST");
            host.Press("ebUnitType", "UnitTypePopup");
            // The unit type typed so far, ST, is passed to the agency unit type popup together
            // with the asset type.
            Assert.Contains("popup: Welririx.AssetManagement.AgencyDefined.AgencyUnitTypePopupApplet(10, ST)", host.Show());
            // Close hands the chosen value back into the unit type box.
            host.Close("STOP");
            Assert.StartsWith("STOP", host.Control("ebUnitType"));

            host.Enter("ddbAssetType", "30");
            host.Press("ebUnitType", "UnitTypePopup");
            // Signals open a generic search, which VisualApplet.OpenGenericSearchWindow records as
            // the moniker with the bind path as its argument. Its result comes back as Code=value.
            Assert.Contains("popup: Welririx.AssetManagement.Signal(Signal.UnitType.Code)", host.Show());
            host.Close("Code=LED");
            Assert.StartsWith("LED", host.Control("ebUnitType"));

            host.Enter("ddbAssetType", "100");
            host.Press("ebUnitType", "UnitTypePopup");
            Assert.Contains("popup: Welririx.AssetManagement.Roadway.Roadway(Roadway.RoadwayDefinition.RoadwayType)", host.Show());

            // After the roadway search closes, OnAssetTypeChanged is pressed so the roadway type
            // and feature fields show before the feature popup is used.
            host.Close("Code=URBAN");
            host.Press("ddbAssetType", "OnAssetTypeChanged");
            host.Enter("ddbRWType", "Lane");
            host.Press("ebFeature", "OnFeaturePopup");
            Assert.Contains("popup: Welririx.AssetManagement.Roadway.LaneTypePopupApplet(True)", host.Show());
            // A number passed to Close returns that row of the lane list. The same row number
            // gives CURB from the element list in FailureViewerTests, so the list follows the
            // roadway type.
            host.Close(3);
            Assert.Equal("TURN", host.Control("ebFeature"));
        }

        [Fact]
        public void SavingACodeThatExists_ShowsTheMessageOnTheCode_AndStoresNothing()
        {
            AppletHost host = NewFailure("F100");
            host.Press("NavigationBar1", "OnSaveFailure");

            // The message goes on the code control, and the table still holds only the original
            // F100 row.
            Assert.Equal("F100 ! This failure code already exists.", host.Control("ebFailCode"));
            Assert.Single(Host.Rows("Failures", "Failure = 'F100'"));
        }

        [Fact]
        public void AnAssetTypeEqualToAnotherRow_IsRefusedOnAddAndUpdate()
        {
            AppletHost host = NewFailure("F700");
            AddAssetType(host, "10", "STOP", null, null);
            // The same type with a different unit type is accepted. Repeating 10 with STOP is
            // refused, and the row editor stays open until OnCancelAssetType.
            AddAssetType(host, "10", "YIELD", null, null);
            AddAssetType(host, "10", "STOP", null, null);
            Assert.EndsWith("! This asset type is already in the list.", host.Control("ddbAssetType"));
            host.Press("NavigationBar1", "OnCancelAssetType");

            // Row 2 is the YIELD row: changing it to STOP collides with the other row, while
            // changing it back to YIELD is accepted and leaves two rows.
            host.Press("gAssetType", "OnAssetTypeUpd", 2);
            host.Enter("ebUnitType", "STOP");
            host.Press("NavigationBar1", "OnSaveAssetType");
            Assert.EndsWith("! This asset type is already in the list.", host.Control("ddbAssetType"));
            host.Enter("ebUnitType", "YIELD");
            host.Press("NavigationBar1", "OnSaveAssetType");
            Assert.Equal("2 rows", host.Control("gAssetType"));
        }

        /// <summary>
        /// Each feature code is valid for another roadway type (TRVL as a lane, SHLD and CURB as
        /// elements in FailureViewerTests), so the pairing with the chosen roadway type is what
        /// gets refused.
        /// </summary>
        [Theory]
        [InlineData("Element", "TRVL", "No roadway element has this code.")]
        [InlineData("Lane", "SHLD", "No roadway lane has this code.")]
        [InlineData("Marking", "CURB", "No roadway marking has this code.")]
        public void AFeatureCodeOfAnotherKind_IsRefused(string roadwayType, string feature, string message)
        {
            AppletHost host = NewFailure("F700");
            AddAssetType(host, "100", null, roadwayType, feature);

            Assert.Equal(feature + " ! " + message, host.Control("ebFeature"));
        }
    }
}
