/*
 * Drives a two-page failure analysis for an asset group. A criteria page collects a date range, a
 * group, an optional failure code and a length unit. A data page shows per-asset failure counts in
 * a grid and a bar chart of monthly or yearly group averages. OnNextFromCriteria validates the
 * criteria and saves the dates and a length factor in applet state, and InitialLoad,
 * OnLoadAssetsGrid, GetGroupFailures and OnSelectAssetFromGrid read them back, so the data page
 * relies on that call having run first. Monthly figures pass between methods as comma-terminated
 * strings: the group series is kept in state, and each grid row carries its asset's series in a
 * column that OnSelectAssetFromGrid charts beside the group's.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Charts;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
namespace Welririx.AssetManagement
{
	public class FailureAnalysisApplet : VisualApplet
	{
		/// <summary>
		/// Session key for the control that opened the failure-code popup; building it from the
		/// applet instance id gives each instance in one session its own entry.
		/// </summary>
		protected string SessionPopupSource { get { return VContext.InstanceId+"_SOURCE"; } }
		/// <summary>
		/// New views start on the criteria page; within this class only OnNextFromCriteria switches
		/// to the data page.
		/// </summary>
		public override Result InitView()
		{
			Result retVal = Result.Success;
			retVal = SetViewPage(PagePath+"/FailureAnalysisCriteria.aspx");
			return retVal;
		}
		/// <summary>
		/// Keys under which SetDefaultValues registers the group and failure components in
		/// CompList; m_FAIL is also the Bind value of the popup grid column that holds the failure
		/// code.
		/// </summary>
		private const string m_GROUP = "AssetGroup";
		private const string m_FAIL = "Failure";
		/// <summary>
		/// Applet state keys for the chosen dates, the group's comma-terminated monthly series and
		/// the length factor; CleanUpStateSettings clears each of them.
		/// </summary>
		private const string m_STARTDATE = "_StartDate";
		private const string m_ENDDATE = "_EndDate";
		private const string m_GROUPFAIL = "_GroupFail";
		private const string m_LENGTHUOM = "_LengthUOM";
		/// <summary>
		/// Preference holding the last unit picked, used to preselect ddbUOM on both pages.
		/// </summary>
		private const string m_Pref_LengthUOM = "PrefLengthUOM";
		/// <summary>
		/// Fills whichever page is shown. On the data page it restores the saved dates, loads the
		/// asset grid, then draws the group series beside an all-zero asset series, so both bar
		/// items have the same number of points until an asset is picked.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result retVal = Result.Success;
			if(Page.ViewPage == "FailureAnalysisData.aspx")
			{
				DateTime start = (DateTime)GetStateValue(m_STARTDATE);
				DateTime end = (DateTime)GetStateValue(m_ENDDATE);
				EditBox stDateEdit = FindControl("ebStartDate") as EditBox;
				if(stDateEdit != null)
					stDateEdit.Text = start.ToShortDateString();
				EditBox endDateEdit = FindControl("ebEndDate") as EditBox;
				if(endDateEdit != null)
					endDateEdit.Text = end.ToShortDateString();
				if (Preferences[m_Pref_LengthUOM] != null)
				{
					DropDownBox uomDropDownBox = FindControl("ddbUOM") as DropDownBox;
					if (uomDropDownBox != null)
						uomDropDownBox.DefaultValue = Preferences[m_Pref_LengthUOM].ToString();
				}
				retVal = OnLoadAssetsGrid();
				//Retrieve groups Failure history
				ChartControl chartControl = (ChartControl)FindControl("cFailures");
				BarChart chart = new BarChart();
				chartControl.Chart = chart;
				BarChart.BarChartItem item = new BarChart.BarChartItem();
				chart.Items.Add(item);
				BarChart.BarChartItem itemAssetFail = new BarChart.BarChartItem();
				chart.Items.Add(itemAssetFail);
				string labelCode = "GroupFailures";
				retVal += LoadLocalString(ref labelCode, "GroupFailures");
				item.Label = labelCode;
				labelCode = "AssetFailures";
				retVal += LoadLocalString(ref labelCode, "AssetFailures");
				itemAssetFail.Label = labelCode;
				string Fail = "";
				//Retrieve groups Failure history. If <60 months, by month. If >=60 months, by year.
				retVal += GetGroupFailures(out Fail);

				// Saved so OnSelectAssetFromGrid can redraw the group series without recomputing
				// it.
				SaveStateValue(m_GROUPFAIL, Fail);
				if(Fail.Length > 1 && Fail != null)
				{
					string[] arrGroupFail = Fail.Split(',');
					int ChartCount = arrGroupFail.Length -1;
					if(ChartCount >=1)
					{
						// Up to 59 months are drawn as one bar per month, labelled from the start
						// month and year.
						if(ChartCount < 60)
						{
							labelCode = "FailuresPerMonth";
							retVal += LoadLocalString(ref labelCode, "FailuresPerMonth");
							chart.Title = labelCode;
							for(int i = 0; i < ChartCount; i++)
							{
								itemAssetFail.Values.Add(0);
								item.Values.Add(Converter.CastToDouble(arrGroupFail[i]));
							}
							chart.SetMonthXLabels(start.Month, start.Year, 1, ChartCount, ServerApplication.SysConfig.Culture);
						}
						else
						{
							labelCode = "FailuresPerYear";
							retVal += LoadLocalString(ref labelCode, "FailuresPerYear");
							chart.Title = labelCode;
							//time interval between start/end date only to determine the length of the chart
							DateTime startDate = new DateTime(start.Year,start.Month,1);
							int ChartRange = end.Year - startDate.Year + 1;
							DateTime tempDt = startDate;
							int chartYearsCount = 0;
							int count = 0;
							int yearCount = tempDt.Year;
							double yearCountTotal = 0;

							// chartYearsCount caps the bars at ChartRange, the number of calendar
							// years from start to end inclusive.
							while((count <= ChartCount) && (chartYearsCount < ChartRange))
							{
								if(count == ChartCount) //last array 's occurance
								{
									itemAssetFail.Values.Add(0);
									item.Values.Add(yearCountTotal);
								}
								else
								{
									if(tempDt.Year == yearCount) //Where all months of one term are added
									{
										yearCountTotal += Converter.CastToDouble(arrGroupFail[count]);
									}
									else
									{
										itemAssetFail.Values.Add(0);
										item.Values.Add(yearCountTotal);
										yearCountTotal = Converter.CastToDouble(arrGroupFail[count]);
										yearCount = tempDt.Year;
										chartYearsCount = chartYearsCount + 1;
									}
									tempDt=tempDt.AddMonths(1);
								}//else
								count++;
							}//while
							chart.SetIntegerXLabels(start.Year, ChartRange, 1);
						}
					}
				}
			}
			else if(Page.ViewPage == "FailureAnalysisCriteria.aspx")
			{
				// On the criteria page only the end date is prefilled, with today.
				EditBox endDateEdit = FindControl("ebEndDate") as EditBox;
				if(endDateEdit != null)
					endDateEdit.Text = ServerApplication.GetDateToday().ToShortDateString();
				if (Preferences[m_Pref_LengthUOM] != null)
				{
					DropDownBox uomDropDownBox = FindControl("ddbUOM") as DropDownBox;
					if (uomDropDownBox != null)
						uomDropDownBox.DefaultValue = Preferences[m_Pref_LengthUOM].ToString();
				}
			}
			retVal += base.InitialLoad();
			return retVal;
		}
		/// <summary>
		/// Creates empty group and failure components and registers them in CompList, where later
		/// steps look them up by key. Nothing is registered if the base defaults fail, and a
		/// component that comes back null is not added.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result retVal = Result.Success;
			retVal = base.SetDefaultValues();
			if (retVal.IsSuccess)
			{
				IAssetGroup grp = (IAssetGroup) NewComponent("Welririx.AssetManagement.AssetGroup");
				if(grp != null)
					CompList.Add(grp, m_GROUP);
				IFailure fail = (IFailure) NewComponent("Welririx.AssetManagement.Failure");
				if(fail != null)
					CompList.Add(fail,m_FAIL);
			}
			return retVal;
		}
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(m_STARTDATE);
			ClearStateValue(m_ENDDATE);
			ClearStateValue(m_GROUPFAIL);
			ClearStateValue(m_LENGTHUOM);
		}
		/// <summary>
		/// Validates the criteria and moves to the data page. Start is saved before validation and
		/// end after defaulting to today, so state holds the entered dates even when validation
		/// fails. The group must load by ID. A non-blank failure code must also load by ID. Any
		/// failure leaves the user on the criteria page with a message on the offending control.
		/// </summary>
		public Result OnNextFromCriteria()
		{
			Result retVal = Result.Success;
			DateTime BegDate = (DateTime) GetControlValue("ebStartDate");
			DateTime EndDate = (DateTime) GetControlValue("ebEndDate");
			SaveStateValue(m_STARTDATE, BegDate);
			// default EndDate
			if (EndDate == NullDefault.DateTimeDefault)
				EndDate = ServerApplication.GetDateToday();
			SaveStateValue(m_ENDDATE, EndDate);
			// Equal dates are rejected as well as reversed ones.
			if(BegDate >= EndDate)
			{	
				string labelCode = "StartDateBeforeEndDate";
				LoadLocalString(ref labelCode, labelCode);
				SetValidationMessage("ebStartDate",labelCode);
			}
			else
			{	//get uom type
				string uomType = GetControlValue("ddbUOM").ToString();
				// The factor is multiplied with an item's FeetToEntity minus FeetFromEntity to
				// give its length in the chosen unit: 0.0001894 miles or 0.0003048 kilometres per
				// foot. Any value other than "Miles" falls back to kilometres.
				if(uomType == "Miles")
				{
					SaveStateValue(m_LENGTHUOM, 0.0001894);
					Preferences[m_Pref_LengthUOM] = "Miles";
				}
				else
				{
					SaveStateValue(m_LENGTHUOM, 0.0003048);//in Kilometers
					Preferences[m_Pref_LengthUOM] = "Kilometers";
				}

				//Will Go to Next page - FailureAnalysisData.aspx
				IAssetGroup grpAsset = (IAssetGroup) CompList.GetByID(m_GROUP);
				IFailure grpFail = (IFailure) CompList.GetByID(m_FAIL);
				// If either component is missing from CompList, the page does not change and
				// Success is returned.
				if(grpAsset != null && grpFail != null)
				{
					//Group variable
					retVal = grpAsset.LoadByID();
					if(retVal.IsNoDataFound)
					{
						string labelCode = "InvalidGroupID";
						retVal += LoadLocalString(ref labelCode, "InvalidGroupID");
						retVal += SetValidationMessage("ebGroupID",labelCode);
					}
					else if(retVal.IsSuccess)
					{
						// A blank code clears the failure component and moves on without a
						// failure-code lookup.
						if(grpFail.Failure.Trim() == "")
						{
							grpFail.Clear();
							retVal = SetViewPage(PagePath+"/FailureAnalysisData.aspx");
						}
						else
						{
							retVal = grpFail.LoadByID();
							if(grpFail.Failure.Length > 0 && grpFail.Failure != null)
							{
								if(retVal.IsNoDataFound)
								{
									string labelCode = "InvalidFailType";
									retVal += LoadLocalString(ref labelCode, "InvalidFailType");
									retVal += SetValidationMessage("ebFailType",labelCode);
								}
								else
									retVal = SetViewPage(PagePath+"/FailureAnalysisData.aspx");
							}
							else
									retVal = SetViewPage(PagePath+"/FailureAnalysisData.aspx");
						}
					}
				}
			}
			return retVal;
		}
			
		public Result OnPrevFromAnalysis()
		{
			Result retVal = Result.Success;
			retVal += SetViewPage(PagePath+"/FailureAnalysisCriteria.aspx");
			return retVal;
		}
		/// <summary>
		/// Opens the failure-code picker for the control that raised the event, parking that
		/// control's id in session for OnFailureCodePopupClosed.
		/// </summary>
		public Result OnFailTypePopup()
		{
			Result retVal = Result.Success;
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			retVal = CallChildApplet("Welririx.AssetManagement.FailureCodePopupApplet", new EventDelegate(OnFailureCodePopupClosed), (int)Welririx.Core.AssetType.System,"");
			return retVal;
		}

		/// <summary>
		/// Called when the picker closes, with its grid state in keys[0]. It reads and removes the
		/// parked control id, then writes each selected cell bound to the Failure column into that
		/// control, so with several rows selected the last one wins. Without a grid or a parked id
		/// nothing changes, and the result is always Success.
		/// </summary>
		public Result OnFailureCodePopupClosed(params object[] keys)
		{
			Result retVal = Result.Success;
			if ((keys != null) && (keys.Length > 0) && (keys[0] as GridState != null) && VContext.Session[SessionPopupSource] != null)
			{
				string targetSourceID = (string) VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);
				GridState aGrid = keys[0] as GridState;
				if (aGrid != null && aGrid.SelectedRows.Count > 0)
				{
					foreach (GridState.GridRow row in aGrid.SelectedRows)
					{
						foreach (GridState.GridCell cell in row.Cells)
						{
							if (cell.Column.ID != null && cell.Column.Bind.CompareTo(m_FAIL)==0)
							{
								SetControlValue(targetSourceID,cell.Value.ToString());
							}
						}
					}
				}
			}
			return Result.Success;
		}
		/// <summary>
		/// Builds the asset grid with one row per group item. Each row holds the item's count of
		/// matching work orders and a comma-terminated per-month series. The DataTable column names
		/// match the grid column ids, and OnSelectAssetFromGrid reads gcChartData back. If the
		/// group does not load, the empty table is still added.
		/// </summary>
		private Result OnLoadAssetsGrid()
		{
			Result retVal = Result.Success;
			int countAssetWoFail = 0;
			//Date Ranges
			DateTime start = (DateTime) GetStateValue(m_STARTDATE);
			DateTime end = (DateTime) GetStateValue(m_ENDDATE);
			//retrieve WO hashtable with month-year of the WoInit date to be compared
			Hashtable ht = new Hashtable();
			DateTime tempDt = new DateTime(); //temporary crawler between dates
			DateTime startDate = new DateTime(start.Year,start.Month,1);
			//Create a table to hold data
			DataTable tbl = new DataTable();
			tbl.Columns.Add("gcAssetType",typeof(string));
			tbl.Columns.Add("gcAssetID",typeof(string));
			tbl.Columns.Add("gcUnitType",typeof(string));
			tbl.Columns.Add("gcFailures",typeof(int));
			tbl.Columns.Add("gcDescription",typeof(string));
			tbl.Columns.Add("gcAssetKey",typeof(int));
			tbl.Columns.Add("gcChartData",typeof(string));

			Grid gAssets = (Grid)FindControl("gAssets");
			if (gAssets != null)
			{
				//verify failure
				IFailure grpFail = (IFailure) CompList.GetByID(m_FAIL);
				if(grpFail != null)
				{
					IAssetGroup grpAsset = (IAssetGroup) CompList.GetByID(m_GROUP);
					if(grpAsset != null)
					{
						retVal = grpAsset.LoadByID();
						if(retVal.IsSuccess && !retVal.IsNoDataFound)
						{
							foreach(IAssetGroupItem grpAssetItem in grpAsset.GroupAssets)
							{
								//create a manual hash table for failure listing
								ht.Clear();
								tempDt = startDate;
								while(tempDt <= end)
								{
									ht.Add(tempDt.Month.ToString() + tempDt.Year.ToString(),0);
									tempDt=tempDt.AddMonths(1);
								}
								//var to count each item
								countAssetWoFail=0;
								//Grab Work-order related to this items + handling SubType equal 0
								foreach(Welririx.WorkManagement.IWorkOrder objWo in grpAssetItem.Asset.WorkOrders)
								{
									//grab only asset failure
									if(objWo.IsAssetFailure)
									//filter wo by month
									if((objWo.InitiatedDateTime > start) && (objWo.InitiatedDateTime < end.AddDays(1)))
									{
										//check if it's a sub failure type
										if(grpFail.FailureDefinitionKey > 1)
										{
											//loop failures within work order
											foreach(Welririx.WorkManagement.IWorkOrderFailure fail in objWo.Failures)
												if(fail.FailureDefinition.FailureDefinitionKey == grpFail.FailureDefinitionKey)
											{
												// Reached for work orders that are flagged as asset
												// failures, initiated after start and before end
												// plus one day (so a midnight end date includes that
												// whole day), and that, when the selected key is
												// above 1, carry a failure with that definition key.
												// int + string concatenates, giving the same
												// month-then-year key as the table.
												string wMonth = objWo.InitiatedDateTime.Month + objWo.InitiatedDateTime.Year.ToString();
												//crawling only linear assets
												if(grpAssetItem.Asset.AssetType.AssetType == (int)AssetTypeIndexes.Road || grpAssetItem.Asset.AssetType.AssetType ==(int)AssetTypeIndexes.Linear)
												{
													/*First Asset is "before" Wo fromFt and "after" toFt, the other is "before" Wo toFt(in his entirety).
													  In this case one asset will be "between WO fromFt and toFt," another will be "between Wo BeginFromFt and BeginToFt".
													  We need to count only the one that switches in the middle between these two*/
													if ((objWo.LinearToFeet > grpAssetItem.FeetFromEntity && objWo.LinearToFeet < grpAssetItem.FeetToEntity)
														|| (objWo.LinearFromFeet > grpAssetItem.FeetFromEntity && objWo.LinearFromFeet < grpAssetItem.FeetToEntity))
													{
														// For road and linear items, a work order counts
														// only if its LinearFromFeet or LinearToFeet lies
														// strictly inside the item's span. E.g. for an item
														// from 100 to 500, a work order from 400 to 700
														// counts, while one from 0 to 1000 covering the
														// whole item does not.
														if(ht.Contains(wMonth))
														{
															ht[wMonth] = Converter.CastToInt(ht[wMonth])+1;
														}
														// The total counts the work order even when its
														// month key is absent from the table.
														countAssetWoFail = countAssetWoFail + 1;
														// Leaving the failures loop means a work order with
														// several matching failures counts once; for a road
														// or linear item out of span, the loop goes on to
														// that work order's other failures.
														break;
													}
												}
												else
												{
													if(ht.Contains(wMonth))
													{
														ht[wMonth] = Converter.CastToInt(ht[wMonth])+1;
													}
													countAssetWoFail = countAssetWoFail + 1;
													break;
												}
											}
										}
										else
										{
										
											// With a selected key of 1 or less, each asset-failure
											// work order in range counts once, subject to the same
											// span test for road and linear items.
											string wMonth = objWo.InitiatedDateTime.Month + objWo.InitiatedDateTime.Year.ToString();
											if(grpAssetItem.Asset.AssetType.AssetType == (int)AssetTypeIndexes.Road || grpAssetItem.Asset.AssetType.AssetType ==(int)AssetTypeIndexes.Linear)
											{
												/*First Asset is "before" Wo fromFt and "after" toFt, the other is "before" Wo toFt(in his entirety).
												  In this case one asset will be "between WO fromFt and toFt," another will be "between Wo BeginFromFt and BeginToFt".
												  We need to count only the one that switches in the middle between these two*/
												if ((objWo.LinearToFeet > grpAssetItem.FeetFromEntity && objWo.LinearToFeet < grpAssetItem.FeetToEntity)
													|| (objWo.LinearFromFeet > grpAssetItem.FeetFromEntity && objWo.LinearFromFeet < grpAssetItem.FeetToEntity))
												{
													if(ht.Contains(wMonth))
													{
														ht[wMonth] = Converter.CastToInt(ht[wMonth])+1;
													}
													countAssetWoFail = countAssetWoFail + 1;
												}
											}
											else
											{
												if(ht.Contains(wMonth))
												{
													ht[wMonth] = Converter.CastToInt(ht[wMonth])+1;
												}
												countAssetWoFail = countAssetWoFail + 1;
											}
										}
									}// end filter Work-order init date
								}
								// The display id joins the two id types' descriptions with the
								// asset's ID and ID2, with no separators.
								string unitID = grpAssetItem.Asset.UnitIDType.Description +grpAssetItem.Asset.ID+grpAssetItem.Asset.UnitID2Type.Description+grpAssetItem.Asset.ID2;
								//Does this for every Asset - populates the datagrid
								//Needs to look in the hash table
								string sFailures = "";
								tempDt = startDate;
								// The series starts at the first of the start month and runs while
								// before end, writing one value and a trailing comma per month.
								while(tempDt < end)
								{
									string tDt = tempDt.Month + tempDt.Year.ToString();
									if(ht.Contains(tDt))
									{
										double monthCountOne = Converter.CastToDouble(ht[tDt]);
										// Only Road items become a rate per unit length, rounded
										// to four decimals. Linear items keep raw counts here, and
										// so does a road with zero length or factor. E.g. 3
										// failures on a 10000-foot road in kilometres give 3 /
										// 3.048 = 0.9843.
										if(grpAssetItem.Asset.AssetType.AssetType == (int)AssetTypeIndexes.Road)
										{
											double Length = grpAssetItem.FeetToEntity - grpAssetItem.FeetFromEntity;
											double lenuom = (double)GetStateValue(m_LENGTHUOM);
											if(Length != 0 && lenuom != 0)
											{
												monthCountOne = monthCountOne / (Length * lenuom);
												monthCountOne = Math.Round(monthCountOne,4);
											}
										}
										sFailures = sFailures + monthCountOne.ToString() + ",";
									}
									tempDt=tempDt.AddMonths(1);
								}
								tbl.Rows.Add(new object[]{grpAssetItem.Asset.AssetType.Description,
															 unitID,
															 grpAssetItem.Asset.UnitType,
															 countAssetWoFail,
															 grpAssetItem.Asset.UnitDesc,
															 grpAssetItem.Asset.AssetKey,sFailures});
							}
						}
					}
					
				}
				if (gAssets != null)
					gAssets.AddData(tbl,false);
			}
			return retVal;
		}
		/// <summary>
		/// Opens per-asset failure detail for the given asset key with the saved dates and the
		/// selected failure definition key. No callback is registered, and nothing opens if the
		/// failure component is missing.
		/// </summary>
		public Result OnFailuresZoom(int AssetKey)
		{
			Result retVal = Result.Success;
			DateTime start = (DateTime) GetStateValue(m_STARTDATE);
			DateTime end = (DateTime) GetStateValue(m_ENDDATE);
			IFailure fail = (IFailure) CompList.GetByID(m_FAIL);
			if(fail != null)
			{
				retVal = CallChildApplet("Welririx.AssetManagement.FailuresPerAssetApplet", null, AssetKey,start,end,fail.FailureDefinitionKey);
			}
			return retVal;
		}

		/// <summary>
		/// Builds the group's monthly series. For each month before end, it sums raw counts from
		/// non-road, non-linear items and failures per unit length from road and linear items, then
		/// divides by the number of items. Work orders match by the same rules as OnLoadAssetsGrid.
		/// Each value is rounded to four decimals and followed by a comma. FailData is empty when
		/// the group does not load or has no items.
		/// </summary>
		private Result GetGroupFailures(out string FailData)
		{
			Result retVal = Result.Success;
			/* Group of Failures per month & year*/
			//Date Ranges
			DateTime start = (DateTime) GetStateValue(m_STARTDATE);
			DateTime end = (DateTime) GetStateValue(m_ENDDATE);
			Hashtable ht = new Hashtable();
			Hashtable htAsset = new Hashtable();
			DateTime tempDt = new DateTime(); //temporary crawler between dates
			DateTime startDate = new DateTime(start.Year,start.Month,1);
			int AssetCount = 0;
			ht.Clear();
			htAsset.Clear();
			tempDt = startDate;
			// ht holds the group totals and htAsset one item's counts. Both are keyed by month
			// then year for each month from the first of the start month while before end.
			while(tempDt < end)
			{
				ht.Add(tempDt.Month.ToString() + tempDt.Year.ToString(),0);
				htAsset.Add(tempDt.Month.ToString() + tempDt.Year.ToString(),0);
				tempDt=tempDt.AddMonths(1);
			}
			IFailure grpFail = (IFailure) CompList.GetByID(m_FAIL);
			if(grpFail != null)
			{
				IAssetGroup grpAsset = (IAssetGroup) CompList.GetByID(m_GROUP);
				if(grpAsset != null)
				{
					retVal = grpAsset.LoadByID();
					if(retVal.IsSuccess && !retVal.IsNoDataFound)
					{
						AssetCount = grpAsset.GroupAssets.Count;
						foreach(IAssetGroupItem grpAssetItem in grpAsset.GroupAssets)
						{
							//To capture Failures for a single asset
							htAsset.Clear();
							tempDt = startDate;
							while(tempDt < end)
							{
								htAsset.Add(tempDt.Month.ToString() + tempDt.Year.ToString(),0);
								tempDt=tempDt.AddMonths(1);
							}
							//Grab Work-order related to this items
							foreach(Welririx.WorkManagement.IWorkOrder objWo in grpAssetItem.Asset.WorkOrders)
							{
								// Work orders are filtered as in OnLoadAssetsGrid: they must be
								// asset failures initiated after start and before end plus one
								// day.
								if(objWo.IsAssetFailure)
									//filter wo by month
									if((objWo.InitiatedDateTime > start) && (objWo.InitiatedDateTime < end.AddDays(1)))
									{
										//check if it's a sub failure type
										if(grpFail.FailureDefinitionKey > 1)
										{
											//loop failures within work order
											foreach(Welririx.WorkManagement.IWorkOrderFailure fail in objWo.Failures)
											{
												if(fail.FailureDefinition.FailureDefinitionKey == grpFail.FailureDefinitionKey)
												{
													//crawling only linear assets
													string wMonth = objWo.InitiatedDateTime.Month.ToString() + objWo.InitiatedDateTime.Year.ToString();
													// Road and linear items collect into htAsset for
													// later scaling; other items add straight into the
													// group totals.
													if(grpAssetItem.Asset.AssetType.AssetType == (int)AssetTypeIndexes.Road || grpAssetItem.Asset.AssetType.AssetType ==(int)AssetTypeIndexes.Linear)
													{
														/*First Asset is "before" Wo fromFt and "after" toFt, the other is "before" Wo toFt(in his entirety).
														  In this case one asset will be "between WO fromFt and toFt," another will be "between Wo BeginFromFt and BeginToFt".
														  We need to count only the one that switches in the middle between these two*/
														if ((objWo.LinearToFeet > grpAssetItem.FeetFromEntity && objWo.LinearToFeet < grpAssetItem.FeetToEntity)
															|| (objWo.LinearFromFeet > grpAssetItem.FeetFromEntity && objWo.LinearFromFeet < grpAssetItem.FeetToEntity))
														{
															if(htAsset.Contains(wMonth))
															{
																htAsset[wMonth] = Converter.CastToInt(htAsset[wMonth])+1;
															}
															break;
														}
													}
													else
													{
														if(ht.Contains(wMonth))
														{
															ht[wMonth] = Converter.CastToInt(ht[wMonth])+1;
														}
														break;
													}
												}
											}
										}
										else
										{
											string wMonth = objWo.InitiatedDateTime.Month.ToString() + objWo.InitiatedDateTime.Year.ToString();
											if(grpAssetItem.Asset.AssetType.AssetType == (int)AssetTypeIndexes.Road || grpAssetItem.Asset.AssetType.AssetType ==(int)AssetTypeIndexes.Linear)
											{
												/*First Asset is "before" Wo fromFt and "after" toFt, the other is "before" Wo toFt(in his entirety).
												  In this case one asset will be "between WO fromFt and toFt," another will be "between Wo BeginFromFt and BeginToFt".
												  We need to count only the one that switches in the middle between these two*/
												if ((objWo.LinearToFeet > grpAssetItem.FeetFromEntity && objWo.LinearToFeet < grpAssetItem.FeetToEntity)
													|| (objWo.LinearFromFeet > grpAssetItem.FeetFromEntity && objWo.LinearFromFeet < grpAssetItem.FeetToEntity))
												{
													if(htAsset.Contains(wMonth))
													{
														htAsset[wMonth] = Converter.CastToInt(htAsset[wMonth])+1;
													}
												}
											}
											else
											{
												if(ht.Contains(wMonth))
												{
													ht[wMonth] = Converter.CastToInt(ht[wMonth])+1;
												}
											}
										}
									}// end filter Work-order init date
							}
							//Need to create an average length factor here
							if(grpAssetItem.Asset.AssetType.AssetType == (int)AssetTypeIndexes.Road || grpAssetItem.Asset.AssetType.AssetType ==(int)AssetTypeIndexes.Linear)
							{
								// Each month's count for a road or linear item is divided by its
								// length times the factor, rounded, and added to the group total.
								// If the length or factor is not positive, the item adds nothing,
								// not even its raw count.
								tempDt = startDate;
								double FailCount = 0;
								while(tempDt < end)
								{
									string tDt = tempDt.Month + tempDt.Year.ToString();
									if(htAsset.Contains(tDt))
									{
										double Length = grpAssetItem.FeetToEntity - grpAssetItem.FeetFromEntity;
										double lenuom = (double)GetStateValue(m_LENGTHUOM);
										if(Length > 0 && lenuom > 0)
										{
											FailCount = (Converter.CastToDouble(htAsset[tDt]) / (Length * lenuom));
											FailCount = Math.Round(FailCount,4); //4 decimals
											ht[tDt] = FailCount + Converter.CastToDouble(ht[tDt]);
										}//if length
									}
									tempDt=tempDt.AddMonths(1);
								}
							}
						}
					}
				}
			}
			//HashTable created for both Ht and Hta
			FailData = "";
			// Every item counts in the divisor, including items that added nothing. E.g. a point
			// asset with 1 failure and a 10000-foot road with 3 failures in kilometres give (1 +
			// 0.9843) / 2, about 0.992 for that month.
			if (AssetCount > 0)
			{
				tempDt = startDate;
				double aveFail = 0;
				while(tempDt < end)
				{
					string tDt = tempDt.Month + tempDt.Year.ToString();
					if(ht.Contains(tDt))
					{
						aveFail = Converter.CastToDouble(ht[tDt]) / AssetCount;//get month average
						aveFail = Math.Round(aveFail,4); //4 decimals
						FailData = FailData + aveFail + ",";
					}
					tempDt=tempDt.AddMonths(1);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Redraws the chart with the selected asset's series beside the group's. It needs exactly
		/// one selected row. The row's gcChartData string and the saved group string are charted
		/// only if both split into the same number of months; otherwise the chart is left as it is.
		/// The monthly or yearly layout follows InitialLoad, but the asset values are now summed
		/// per year too.
		/// </summary>
		public Result OnSelectAssetFromGrid()
		{
			Result retVal = Result.Success;
			DateTime start = (DateTime) GetStateValue(m_STARTDATE);
			DateTime end = (DateTime) GetStateValue(m_ENDDATE);
			string groupFail = (string) GetStateValue(m_GROUPFAIL);
			// The group string is the one InitialLoad saved; because of its trailing comma,
			// ArrLength is its month count.
			string[] arrGrFail = groupFail.Split(',');
			int ArrLength = arrGrFail.Length -1;
			string assetFail = "";
			GridState gAssets = GetControlValue("gAssets") as GridState;
			if (gAssets != null)
			{
				GridState.GridRowCollection rows = gAssets.SelectedRows;
				if (rows.Count == 1)
				{
					foreach (GridState.GridCell cell in rows[0].Cells)
					{
						if (cell.Column.ID == "gcChartData")
						{
							assetFail = cell.Value.ToString();
							break;
						}
					}
				}
			}
			if(assetFail.Length > 0 && assetFail != null)
			{
				string[] arrAsFail= assetFail.Split(',');
				int ArrAssetLength = arrAsFail.Length -1;
				if(ArrLength == ArrAssetLength)
				{
					/* Group of Failures per month & year*/
					BarChart chart = new BarChart();

					BarChart.BarChartItem item = new BarChart.BarChartItem();
					chart.Items.Add(item);
					BarChart.BarChartItem itemAssetFail = new BarChart.BarChartItem();
					chart.Items.Add(itemAssetFail);

					string labelCode = "";
					retVal += LoadLocalString(ref labelCode, "GroupFailures");
					item.Label = labelCode;
					labelCode = "";
					retVal += LoadLocalString(ref labelCode, "AssetFailures");
					itemAssetFail.Label = labelCode;
					if(ArrAssetLength < 60)
					{
						labelCode = "";
						retVal += LoadLocalString(ref labelCode, "FailuresPerMonth");
						chart.Title = labelCode;
						for(int i = 0; i < ArrAssetLength; i++)
						{
							itemAssetFail.Values.Add(Converter.CastToDouble(arrAsFail[i]));
							item.Values.Add(Converter.CastToDouble(arrGrFail[i]));
						}
						chart.SetMonthXLabels(start.Month, start.Year, 1, ArrAssetLength, ServerApplication.SysConfig.Culture);
					}
					else
					{
						labelCode = "";
						retVal += LoadLocalString(ref labelCode, "FailuresPerYear");
						chart.Title = labelCode;
						//time interval between start/end date only to determine the length of the chart
						DateTime startDate = new DateTime(start.Year,start.Month,1);
						int ChartRange = end.Year - startDate.Year + 1;
						DateTime tempDt = startDate;
						int chartYearsCount = 0;
						int count = 0;
						int yearCount = tempDt.Year;
						double yearCountTotal = 0;
						double yearCountTotalAsset = 0;

						while((count <= ArrAssetLength) && (chartYearsCount < ChartRange))
						{
							if(count == ArrAssetLength) //last array 's occurance
							{
								itemAssetFail.Values.Add(yearCountTotalAsset);
								item.Values.Add(yearCountTotal);
							}
							else
							{
								if(tempDt.Year == yearCount) //Where all months of one term are added
								{
									yearCountTotal += Converter.CastToDouble(arrGrFail[count]);
									yearCountTotalAsset += Converter.CastToDouble(arrAsFail[count]);
								}
								else
								{
									itemAssetFail.Values.Add(yearCountTotalAsset);
									item.Values.Add(yearCountTotal);
									yearCountTotal = Converter.CastToDouble(arrGrFail[count]);
									yearCountTotalAsset = Converter.CastToDouble(arrAsFail[count]);
									yearCount = tempDt.Year;
									chartYearsCount = chartYearsCount + 1;
								}
								tempDt=tempDt.AddMonths(1);
							}//else
							count++;
						}//while
						chart.SetIntegerXLabels(start.Year, ChartRange, 1);
					}
					// The chart reaches cFailures as a CmdChartUpdate added to the page, and that
					// call's result replaces the label results gathered in retVal.
					retVal = Page.AddCommand(new CmdChartUpdate("cFailures",chart));
				}//if arrayGrFail == arrAsFail
			}
			return retVal;
		}

	}
}
