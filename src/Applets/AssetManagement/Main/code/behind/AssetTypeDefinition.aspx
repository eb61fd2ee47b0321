<%@ Page Language="C#" Inherits="Welririx.AssetManagement.AssetTypeDefinition" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:DropDownBox id="ddbAssetType" Bind="AssetFailure.AssetType.AssetType" ListBind="AssetTypeCollection" ListBindValueProperty="AssetType" ListBindTextProperty="Description" runat="server" />
<wx:EditBox id="ebUnitType" Bind="AssetFailure.UnitType" Visible="false" runat="server" />
<wx:DropDownBox id="ddbRWType" Visible="false" runat="server">
  <wx:DropDownItem id="ddiElement" Text="Element" runat="server" />
  <wx:DropDownItem id="ddiLane" Text="Lane" runat="server" />
  <wx:DropDownItem id="ddiMarking" Text="Marking" runat="server" />
</wx:DropDownBox>
<wx:DropDownBox id="ddbRLType" Visible="false" runat="server">
  <wx:DropDownItem id="ddElement" Text="Element" runat="server" />
  <wx:DropDownItem id="ddiLine" Text="Line" runat="server" />
</wx:DropDownBox>
<wx:EditBox id="ebFeature" Visible="false" runat="server" />
<wx:DropDownItem id="dropDownItem1" runat="server" />
<wx:DropDownItem id="dropDownItem2" runat="server" />
<wx:DropDownItem id="dropDownItem3" runat="server" />
<wx:DropDownItem id="dropDownItem4" runat="server" />
<wx:DropDownItem id="dropDownItem5" runat="server" />
<wx:DropDownItem id="dropDownItem6" runat="server" />
