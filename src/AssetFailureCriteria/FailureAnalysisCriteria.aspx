<%@ Page Language="C#" Inherits="Welririx.AssetManagement.FailureAnalysisCriteria" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:NavigationBar id="NavigationBar1" runat="server" />
<wx:GroupArea id="gaCriteria" runat="server" />
<wx:Label id="Label1" Text="Failure analysis criteria" runat="server" />
<wx:EditBox id="ebGroupID" Bind="AssetGroup.GroupID" runat="server" />
<wx:EditBox id="ebStartDate" Date="true" runat="server" />
<wx:EditBox id="ebEndDate" Date="true" runat="server" />
<wx:EditBox id="ebFailType" Bind="Failure.Failure" runat="server" />
<wx:EditBox id="ebDescription" Bind="Failure.Description" runat="server" />
<wx:DropDownBox id="ddbUOM" runat="server">
  <wx:DropDownItem Text="Miles" runat="server" />
  <wx:DropDownItem Text="Kilometers" runat="server" />
</wx:DropDownBox>
<wx:DropDownItem id="dropDownItem1" runat="server" />
<wx:DropDownItem id="ddElement" runat="server" />
<wx:DropDownItem id="ddiLine" runat="server" />
<wx:DropDownItem id="ddiElement" runat="server" />
<wx:DropDownItem id="ddiLane" runat="server" />
<wx:DropDownItem id="ddiMarking" runat="server" />
