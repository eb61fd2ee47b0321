/*
 * Drives the failure definition viewer, opened with a failure key. It uses the same asset type
 * commands as the definition applet plus InfoViewerApplet's Previous and Next. Those commands step
 * through StoredKeys in order and set PreviousEnabled and NextEnabled from the new key's position,
 * which the page reports as enabled or disabled. Asset type changes made here are stored at once,
 * while the description and expiry date are written by OnSaveFailure.
 */
using System;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.AssetManagement.Tests
{
    /// <summary>
    /// View and edit a stored failure definition.
    /// </summary>
    public class FailureViewerTests
    {
        [Fact]
        public void Viewer_ShowsTheFailureAndStepsThroughStoredFailuresInKeyOrder()
        {
            AppletHost host = Host.Open();
            // A key with no stored failure sends the host back home instead of showing the viewer.
            host.Open("FailureDefinitionViewerApplet", 99);
            Assert.Contains("[home]", host.Show());

            host.Open("FailureDefinitionViewerApplet", 3);
            Assert.Equal("F200", host.Control("ebFailCode"));
            Assert.Contains("| Roadway |  | Element | SHLD | 3", host.Show());
            Assert.Contains("Previous: enabled, Next: enabled", host.Show());
            // Key 2 is the first stored key: Step moves one place in StoredKeys, and SetNavigation
            // disables Previous at index 0.
            host.Press("NavigationBar1", "InfoPreviousButtonClicked");
            Assert.Equal("F100", host.Control("ebFailCode"));
            Assert.Contains("| Sign |  |  |  | 2", host.Show());
            Assert.Contains("Previous: disabled, Next: enabled", host.Show());
            host.Press("NavigationBar1", "InfoNextButtonClicked");
            // Four Next presses from index 0 reach index 4. Next is disabled there, so index 4 is
            // the last of five stored keys.
            host.Press("NavigationBar1", "InfoNextButtonClicked");
            host.Press("NavigationBar1", "InfoNextButtonClicked");
            host.Press("NavigationBar1", "InfoNextButtonClicked");
            Assert.Equal("F500", host.Control("ebFailCode"));
            Assert.Contains("Previous: enabled, Next: disabled", host.Show());
        }

        [Fact]
        public void EditingInTheViewer_StoresAssetTypesAtOnce_AndSaveWritesTheFailure()
        {
            AppletHost host = Host.Open();
            host.Open("FailureDefinitionViewerApplet", 3);
            host.Press("NavigationBar1", "OnAssetTypeAdd");
            host.Enter("ddbAssetType", "10");
            host.Enter("ebUnitType", "STOP");
            host.Press("NavigationBar1", "OnSaveAssetType");
            // The row is in the table under the next key, 7, before any OnSaveFailure.
            Assert.Single(Host.Rows("AssetFailures", "FailureAssetKey = 7 AND FailureDefinitionKey = 3 AND UnitType = 'STOP'"));
            Assert.Contains("| Sign | STOP |  |  | 7", host.Show());

            // Row 3 is the roadway row with feature SHLD. Switching its roadway type to Lane
            // checks the feature against lanes, so NOPE is refused and TURN is stored.
            host.Press("gAssetType", "OnAssetTypeUpd", 3);
            Assert.Equal("SHLD", host.Control("ebFeature"));
            host.Enter("ddbRWType", "Lane");
            host.Enter("ebFeature", "NOPE");
            host.Press("NavigationBar1", "OnSaveAssetType");
            Assert.EndsWith("! No roadway lane has this code.", host.Control("ebFeature"));
            host.Enter("ebFeature", "TURN");
            host.Press("NavigationBar1", "OnSaveAssetType");
            Assert.Single(Host.Rows("AssetFailures", "FailureAssetKey = 3 AND AssetFeatureType = 2 AND AssetFeature = 3"));

            host.Press("NavigationBar1", "OnAssetTypeAdd");
            host.Enter("ddbAssetType", "101");
            // A row equal to a bare 101 is already in the list, so the new one is refused.
            host.Press("NavigationBar1", "OnSaveAssetType");
            Assert.EndsWith("! This asset type is already in the list.", host.Control("ddbAssetType"));
            host.Press("NavigationBar1", "OnCancelAssetType");

            host.Enter("ebDescription", "Pothole or sinkhole");
            host.Enter("ebExpireDate", "2031-06-30");
            host.Press("NavigationBar1", "OnSaveFailure");
            var failure = Assert.Single(Host.Rows("Failures", "FailureDefinitionKey = 3"));
            Assert.Equal("Pothole or sinkhole", failure["Description"]);
            Assert.Equal(new DateTime(2031, 6, 30), failure["ExpireDate"]);
        }

        [Fact]
        public void SavingTheViewedFailure_KeepsItsOwnCode_ButRefusesAnotherFailuresCode()
        {
            AppletHost host = Host.Open();
            host.Open("FailureDefinitionViewerApplet", 3);
            // F100 belongs to key 2, so the save is refused and the stored description stays
            // Pothole.
            host.Enter("ebFailCode", "F100");
            host.Enter("ebDescription", "Changed");
            host.Press("NavigationBar1", "OnSaveFailure");
            Assert.EndsWith("! This failure code already exists.", host.Control("ebFailCode"));
            Assert.Equal("Pothole", Host.Rows("Failures", "FailureDefinitionKey = 3")[0]["Description"]);

            // The failure's own code is accepted. The description entered before the refusal is
            // still in the form, so it gets written.
            host.Enter("ebFailCode", "F200");
            host.Press("NavigationBar1", "OnSaveFailure");
            Assert.Equal("F200", host.Control("ebFailCode"));
            Assert.Equal("Changed", Host.Rows("Failures", "FailureDefinitionKey = 3")[0]["Description"]);
        }

        [Fact]
        public void ViewerPopups_FillTheUnitTypeAndTheFeature()
        {
            AppletHost host = Host.Open();
            host.Open("FailureDefinitionViewerApplet", 2);
            host.Press("gAssetType", "OnAssetTypeUpd", 2);
            // The asset type drop-down text starts with the value and then lists the choices.
            Assert.StartsWith("10 (1=System, 10=Sign,", host.Control("ddbAssetType"));
            host.Enter("ebUnitType", "ST");
            host.Press("ebUnitType", "UnitTypePopup");
            Assert.Contains("popup: Welririx.AssetManagement.AgencyDefined.AgencyUnitTypePopupApplet(10, ST)", host.Show());
            host.Close("STOP");
            Assert.Equal("STOP", host.Control("ebUnitType"));

            // Linear assets open a generic search on their unit type code.
            host.Enter("ddbAssetType", "101");
            host.Press("ebUnitType", "UnitTypePopup");
            Assert.Contains("popup: Welririx.AssetManagement.Linear.LinearAsset(LinearAsset.UnitType.Code)", host.Show());
            host.Close("Code=RAIL");
            host.Enter("ddbAssetType", "100");
            host.Press("ddbAssetType", "OnAssetTypeChanged");
            host.Enter("ddbRWType", "Element");
            host.Press("ebFeature", "OnFeaturePopup");
            // Row 3 of the element list is CURB, where the lane list gave TURN.
            host.Close(3);
            Assert.Equal("CURB", host.Control("ebFeature"));
        }
    }
}
