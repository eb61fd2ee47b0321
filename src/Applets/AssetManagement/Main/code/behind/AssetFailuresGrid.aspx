<%@ Page Language="C#" Inherits="Welririx.AssetManagement.AssetFailuresGrid" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:Grid id="gFailures" Bind="WorkOrder" runat="server">
  <wx:GridColumn id="gcWorkOrder" Bind="WorkOrderID" runat="server" />
  <wx:GridColumn id="gcInitDate" Bind="InitiatedDateTime" runat="server" />
  <wx:GridColumn id="gCompDate" Bind="CompletedDateTime" runat="server" />
  <wx:GridColumn id="gcActivity" Bind="Activity" runat="server" />
</wx:Grid>
<wx:DropDownItem id="dropDownItem1" runat="server" />
<wx:DropDownItem id="ddElement" runat="server" />
<wx:DropDownItem id="ddiLine" runat="server" />
<wx:DropDownItem id="ddiElement" runat="server" />
<wx:DropDownItem id="ddiLane" runat="server" />
<wx:DropDownItem id="ddiMarking" runat="server" />
