<%@ Control Language="C#" Inherits="Welririx.AssetManagement.LookupFailureDefn" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:GroupBox id="gbFailureLookup" Text="Failure Lookup" runat="server" />
<wx:EditBox id="ebFailureCode" Bind="Failure" runat="server" />
<wx:EditBox id="ebDescription" Bind="Description" runat="server" />
<wx:SearchGridLayout id="SearchGridLayout1" runat="server" />
<wx:Grid id="gdSearch" Bind="Welririx.AssetManagement.FailureCollection" runat="server">
  <wx:GridColumn id="gridColumn1" Bind="Failure" runat="server" />
  <wx:GridColumn id="gridColumn2" Bind="Description" runat="server" />
</wx:Grid>
