<%@ Control Language="C#" Inherits="Welririx.AssetManagement.FailureCodePopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:SearchGridLayout id="SearchGridLayout1" runat="server" />
<wx:Grid id="gdSearch" runat="server">
  <wx:GridColumn id="gridColumn1" Bind="Failure" runat="server" />
  <wx:GridColumn id="gridColumn2" Bind="Description" runat="server" />
</wx:Grid>
<wx:Button id="button1" Text="Select" runat="server" />
