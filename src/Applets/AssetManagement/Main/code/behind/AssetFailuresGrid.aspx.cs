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
/// Defines the AssetFailuresGrid applet.
/// </summary>
public class AssetFailuresGrid : Welririx.UI.Web.Controls.Page
{
	/// <summary>
	/// Each protected field is set by ASP.NET to the markup control whose ID matches its name;
	/// renaming one without the markup leaves it null.
	/// </summary>
	protected Welririx.UI.Web.Controls.DropDownItem dropDownItem1;
	protected Welririx.UI.Web.Controls.DropDownItem ddElement;
	protected Welririx.UI.Web.Controls.DropDownItem ddiLine;
	protected Welririx.UI.Web.Controls.DropDownItem ddiElement;
	protected Welririx.UI.Web.Controls.DropDownItem ddiLane;
	protected Welririx.UI.Web.Controls.DropDownItem ddiMarking;
	protected Welririx.UI.Web.Controls.Grid gFailures;
	protected Welririx.UI.Web.Controls.GridColumn gcInitDate;
	protected Welririx.UI.Web.Controls.GridColumn gCompDate;
	protected Welririx.UI.Web.Controls.GridColumn gcActivity;
	protected Welririx.UI.Web.Controls.GridColumn gcWorkOrder;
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
		// Handlers are attached before base.OnInit raises Init, so Page_Load is subscribed well
		// before the Load event fires.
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
