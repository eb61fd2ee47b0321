<%@ Page Language="C#" Inherits="Welririx.AssetManagement.FailureDefinitionViewer" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:GroupBox id="gbFailDefn" Text="Failure Definition" runat="server" />
<wx:EditBox id="ebFailCode" Bind="Failure.Failure" runat="server" />
<wx:EditBox id="ebDescription" Bind="Failure.Description" runat="server" />
<wx:EditBox id="ebExpireDate" Bind="Failure.ExpireDate" Date="true" runat="server" />
<wx:Grid id="gAssetType" runat="server">
  <wx:GridColumn id="gcAssetType" runat="server" />
  <wx:GridColumn id="gcUnitType" runat="server" />
  <wx:GridColumn id="gcFeatureType" runat="server" />
  <wx:GridColumn id="gcFeature" runat="server" />
  <wx:GridColumn id="gcAssetFailureKey" runat="server" />
</wx:Grid>
