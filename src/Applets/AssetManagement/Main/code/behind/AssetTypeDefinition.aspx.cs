/*
 * Sets up the page class for the asset type definition applet, which holds drop-down boxes,
 * drop-down items, edit boxes and a navigation bar as protected fields. No code in the class reads
 * or changes those fields. OnInit runs InitializeComponent and then the base class's OnInit, and
 * InitializeComponent subscribes the empty Page_Load to Load, so loading the page does nothing
 * beyond the base class.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.WebServerControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.AssetManagement
{
/// <summary>
/// Defines the AssetTypeDefinition applet.
/// </summary>
public class AssetTypeDefinition : Welririx.UI.Web.Controls.Page
{
	/// <summary>
	/// These protected fields are declared here but never assigned or read by this class's own
	/// code.
	/// </summary>
	protected Welririx.UI.Web.Controls.DropDownBox ddbAssetType;
	protected Welririx.UI.Web.Controls.EditBox ebUnitType;
	protected Welririx.UI.Web.Controls.DropDownItem dropDownItem1;
	protected Welririx.UI.Web.Controls.DropDownBox ddbRWType;
	protected Welririx.UI.Web.Controls.DropDownBox ddbRLType;
	protected Welririx.UI.Web.Controls.DropDownItem ddElement;
	protected Welririx.UI.Web.Controls.DropDownItem ddiLine;
	protected Welririx.UI.Web.Controls.DropDownItem ddiElement;
	protected Welririx.UI.Web.Controls.DropDownItem ddiLane;
	protected Welririx.UI.Web.Controls.DropDownItem ddiMarking;
	protected Welririx.UI.Web.Controls.EditBox ebFeature;
	protected Welririx.UI.Web.Controls.DropDownItem dropDownItem2;
	protected Welririx.UI.Web.Controls.DropDownItem dropDownItem3;
	protected Welririx.UI.Web.Controls.DropDownItem dropDownItem4;
	protected Welririx.UI.Web.Controls.DropDownItem dropDownItem5;
	protected Welririx.UI.Web.Controls.DropDownItem dropDownItem6;
	protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

	/// <summary>
	///  Page Load event.
	/// </summary>
	private void Page_Load(object sender, System.EventArgs e)
	{
	}
	
	/// <summary>
	///  Page OnInit event is used for any applet construction needs.
	/// </summary>
	protected override void OnInit(EventArgs e)
	{
		// Subscribing here, during initialization, means Page_Load is already attached whenever
		// the Load event is raised.
		InitializeComponent();
		base.OnInit(e);
	}

	/// <summary>
	/// Required method for Designer support. Associates events to their respective methods.
	/// </summary>
	private void InitializeComponent()
	{    
		this.Load += new System.EventHandler(this.Page_Load);
	}      
}

}
