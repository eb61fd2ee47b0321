<%@ Page Language="C#" Inherits="Welririx.AssetManagement.FailureAnalysisData" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:EditBox id="ebGroupID" Bind="AssetGroup.GroupID" runat="server" />
<wx:EditBox id="ebStartDate" Date="true" runat="server" />
<wx:EditBox id="ebEndDate" Date="true" runat="server" />
<wx:EditBox id="ebFailType" Bind="Failure.Failure" runat="server" />
<wx:EditBox id="ebDescription" Bind="Failure.Description" runat="server" />
<wx:DropDownBox id="ddbUOM" runat="server">
  <wx:DropDownItem Text="Miles" runat="server" />
  <wx:DropDownItem Text="Kilometers" runat="server" />
</wx:DropDownBox>
<wx:Grid id="gAssets" runat="server">
  <wx:GridColumn id="gcAssetType" runat="server" />
  <wx:GridColumn id="gcAssetID" runat="server" />
  <wx:GridColumn id="gcUnitType" runat="server" />
  <wx:GridColumn id="gcFailures" runat="server" />
  <wx:GridColumn id="gcDescription" runat="server" />
  <wx:GridColumn id="gcAssetKey" runat="server" />
  <wx:GridColumn id="gcChartData" runat="server" />
</wx:Grid>
<wx:ChartControl id="cFailures" runat="server" />
<wx:DropDownItem id="dropDownItem1" runat="server" />
<wx:DropDownItem id="ddElement" runat="server" />
<wx:DropDownItem id="ddiLine" runat="server" />
<wx:DropDownItem id="ddiElement" runat="server" />
<wx:DropDownItem id="ddiLane" runat="server" />
<wx:DropDownItem id="ddiMarking" runat="server" />
